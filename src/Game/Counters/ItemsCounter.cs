/*
 * Declares a win once enough plates have been destroyed. It counts each Plate whose model change
 * reports the Dead state and raises OnWin on the 56th. The count restarts at zero after each win
 * and whenever the field finishes generating.
 */
using System;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Signals;
using Zenject;

namespace ValviNia.Game.Counters
{
	public class ItemsCounter : IWinDetector, IInitializable, IDisposable
	{
		private const int MAX_PLATES = 56;
		
		public event Action OnWin;
		private readonly FieldGenerateComplete _generateComplete;
		private readonly ItemModelChanged _itemModelDamaged;

		private int _platesDestroyed;

		public ItemsCounter(ItemModelChanged itemModelDamaged, FieldGenerateComplete generateComplete)
		{
			_generateComplete = generateComplete;
			_itemModelDamaged = itemModelDamaged;
			// This subscribes in the constructor, not in Initialize; Dispose unsubscribes it.
			itemModelDamaged.Listen(OnModelChanged);
		}

		public void Win()
		{
			if(OnWin != null) OnWin();
		}

		public void Initialize()
		{
			_generateComplete.Listen(OnGenerateComplete);
		}

		public void Dispose()
		{
			_generateComplete.Unlisten(OnGenerateComplete);
			_itemModelDamaged.Unlisten(OnModelChanged);
		}

		private void OnGenerateComplete()
		{
			_platesDestroyed = 0;
		}

		private void OnModelChanged(Item item)
		{
			if (item.State != ItemState.Dead) return;
			if (item.Type != ItemType.Plate) return;
			PlateDamaged();
		}


		private void PlateDamaged()
		{
			_platesDestroyed++;
			// Example: the 55th dead plate returns here. The 56th resets the count to 0 before
			// raising OnWin, so counting starts over.
			if (_platesDestroyed < MAX_PLATES) return;
			_platesDestroyed = 0;
			Win();
		}
	}
}
