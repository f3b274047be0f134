/*
 * Tracks the cat's mess in saved player data. Once per calendar day it adds one unused mess id for
 * each day passed. Clear charges paws, hides all units and raises Cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Extensions;
using ValviNia.Languages;
using static ValviNia.Model.Root;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Shop;
using Redist.Core;
using Zenject;

namespace ValviNia.MetaCat
{
	public class Mess : IInitializable
	{
		private List<MessUnit> _units;
		public static event Action Cleared;

		public static bool Any => Player.Cat.MessUsed.Count > 0;

		public Mess(List<MessUnit> units) => _units = units;
		
		public void Initialize() => InitNewMess();

		public void Clear()
		{
			// Cost is two paws per mess, so three messes cost 6; MessClearButton shows the same
			// figure.
			var paw = Player.Cat.MessUsed.Count * 2;
			if (Resource.Get(Resource.Type.Paw) < paw)
			{
				WindowsManager.Open<ShopWindow>()
					.OnPage(ShopPageName.Paws);
				return;
			}

			Resource.AddModel(Resource.Type.Paw, -paw);

			_units.ForEach(u => u.Deactivate());
			Player.Cat.MessUsed.Clear();
			Cleared.InvokeNotNull();
		}

		private void InitNewMess()
		{
			// The check date is stored before the early return, so a restart on the same day adds
			// nothing.
			var daysPassed = (DateTime.Today - Player.Cat.LastMessCheck).Days;
			Player.Cat.LastMessCheck = DateTime.Today;
			if (daysPassed == 0) return;

			// Picks unused ids in enum order, at most one per day passed; a negative day count
			// picks none.
			var newMessIds = Enum.GetValues(typeof(MessId))
				.Cast<MessId>()
				.Except(Player.Cat.MessUsed.Cast<MessId>())
				.Take(daysPassed)
				.ToArray();

			if (newMessIds.Length == 0) return;

			newMessIds.ToList().ForEach(m => Player.Cat.MessUsed.Add(m.ToInt()));
			_units.ForEach(m => m.Initialize());
		}
	}
}
