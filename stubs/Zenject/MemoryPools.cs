// Stand-in for Zenject 5's memory pools: MemoryPool / MonoMemoryPool (with one Spawn parameter too),
// bound with BindMemoryPool, with the OnCreated / OnSpawned / OnDespawned / Reinitialize hooks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
	internal interface IMemoryPoolSetup
	{
		void Setup(int initialSize, PoolExpandMethods expandMethod, Func<object> create);
	}

	public class PoolExceededFixedSizeException : ZenjectException
	{
		public PoolExceededFixedSizeException(string message)
			: base(message)
		{
		}
	}

	public abstract class MemoryPoolBase<TContract> : IMemoryPoolSetup
	{
		readonly Stack<TContract> _inactiveItems = new Stack<TContract>();
		Func<object> _create;
		PoolExpandMethods _expandMethod;
		int _numTotal;

		void IMemoryPoolSetup.Setup(int initialSize, PoolExpandMethods expandMethod, Func<object> create)
		{
			_create = create;
			_expandMethod = expandMethod;
			for (int i = 0; i < initialSize; i++)
			{
				_inactiveItems.Push(AllocNew());
			}
		}

		TContract AllocNew()
		{
			TContract item = (TContract)_create();
			_numTotal++;
			OnCreated(item);
			return item;
		}

		void ExpandPool()
		{
			switch (_expandMethod)
			{
				case PoolExpandMethods.Disabled:
					throw new PoolExceededFixedSizeException("Pool '" + GetType() + "' has exceeded its fixed size of " + _numTotal);
				case PoolExpandMethods.Doubling:
					int count = Math.Max(1, _numTotal);
					for (int i = 0; i < count; i++)
					{
						_inactiveItems.Push(AllocNew());
					}
					break;
				default:
					_inactiveItems.Push(AllocNew());
					break;
			}
		}

		// Takes an inactive item (growing the pool if none is left) and runs OnSpawned.
		protected TContract GetInternal()
		{
			if (_inactiveItems.Count == 0)
			{
				ExpandPool();
			}
			TContract item = _inactiveItems.Pop();
			OnSpawned(item);
			return item;
		}

		public void Despawn(TContract item)
		{
			if (_inactiveItems.Contains(item))
			{
				throw new ZenjectException("Tried to return an item to pool '" + GetType() + "' twice");
			}
			_inactiveItems.Push(item);
			OnDespawned(item);
		}

		protected virtual void OnCreated(TContract item)
		{
		}

		protected virtual void OnSpawned(TContract item)
		{
		}

		protected virtual void OnDespawned(TContract item)
		{
		}
	}

	public class MemoryPool<TValue> : MemoryPoolBase<TValue>
	{
		public TValue Spawn()
		{
			TValue item = GetInternal();
			Reinitialize(item);
			return item;
		}

		protected virtual void Reinitialize(TValue item)
		{
		}
	}

	public class MemoryPool<TParam1, TValue> : MemoryPoolBase<TValue>
	{
		public TValue Spawn(TParam1 param)
		{
			TValue item = GetInternal();
			Reinitialize(param, item);
			return item;
		}

		protected virtual void Reinitialize(TParam1 p1, TValue item)
		{
		}
	}

	// Pooled components are inactive while in the pool.
	public class MonoMemoryPool<TValue> : MemoryPool<TValue>
		where TValue : Component
	{
		protected override void OnCreated(TValue item)
		{
			item.gameObject.SetActive(false);
		}

		protected override void OnSpawned(TValue item)
		{
			item.gameObject.SetActive(true);
		}

		protected override void OnDespawned(TValue item)
		{
			item.gameObject.SetActive(false);
		}
	}

	public class MonoMemoryPool<TParam1, TValue> : MemoryPool<TParam1, TValue>
		where TValue : Component
	{
		protected override void OnCreated(TValue item)
		{
			item.gameObject.SetActive(false);
		}

		protected override void OnSpawned(TValue item)
		{
			item.gameObject.SetActive(true);
		}

		protected override void OnDespawned(TValue item)
		{
			item.gameObject.SetActive(false);
		}
	}
}
