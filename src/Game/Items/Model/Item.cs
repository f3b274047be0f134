/*
 * Base model for board items, holding a position, a state and a type. Every state change fires
 * ItemModelChanged. Items taken from Item.Pool are wired so RequestRelease despawns them back into
 * that pool, and the hook is removed on despawn. Each spawn resets the item through Initialize.
 */
using System;
using ValviNia.Game.Signals;
using Zenject;

namespace ValviNia.Game.Items.Model
{
	public abstract class Item
	{
		public class Pool : MemoryPool<Item>
		{
			protected override void OnSpawned(Item item)
			{
				base.OnSpawned(item);
				// Subscribes this pool, so RequestRelease returns the item to the pool that
				// produced it.
				item.NeedRelease += OnNeedRelease;
			}

			protected override void OnDespawned(Item item)
			{
				base.OnDespawned(item);
				item.NeedRelease -= OnNeedRelease;
			}

			protected override void Reinitialize(Item item)
			{
				base.Reinitialize(item);
				// Runs each time an item is taken from the pool and resets its state to Initial.
				item.Initialize();
			}

			private void OnNeedRelease(Item item)
			{
				Despawn(item);
			}
		}

		private readonly ItemModelChanged _itemModelChanged;

		public abstract ItemType Type { get; }
		public Coords Position { get; private set; }
		public ItemState State { get; private set; }

		protected event Action<Item> NeedRelease;

		protected Item(ItemModelChanged itemModelChanged)
		{
			_itemModelChanged = itemModelChanged;
		}

		public Item SetPosition(Coords coords)
		{
			Position = coords;
			return this; 
		}

		public override string ToString()
		{
			return Type + Position.ToString();
		}

		public void Damage()
		{
			// A dead item fires no second change, so repeated damage is harmless.
			if (State == ItemState.Dead)
				return;

			ChangeState(ItemState.Dead);
		}
		
		public void RequestRelease()
		{
			NeedRelease?.Invoke(this);
		}

		protected void ChangeState(ItemState newState)
		{
			State = newState;
			// The signal fires on every call, even when the state value does not change.
			_itemModelChanged.Fire(this);		
		}
		
		protected virtual void Initialize()
		{
			State = ItemState.Initial;
		}
	}
}
