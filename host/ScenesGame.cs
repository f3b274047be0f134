using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ValviNia.Game;
using ValviNia.Game.Boosters;
using ValviNia.Game.GUI;
using ValviNia.Languages;
using ValviNia.SoundFX;

namespace ValviNia.Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// A level: the board's root (the item views' parent), the praise texts' holder, the score and
		/// moves counters and a button per booster. Unset texts and images get placeholders.
		/// </summary>
		private static void GameScene()
		{
			Room(typeof(GameInstaller));

			new GameObject("ItemsRoot").tag = "ItemsRoot";
			new GameObject("Approval").tag = "ApprovalView";

			Add<ScoresCounterView>("Scores");
			var moves = Add<MovesTimeCounterView>("Moves");
			var header = Child<LocalizedText>(moves, "Header");
			header.Item = LocalizationItem.Moves;
			moves.Set("_header", header);

			Booster(BoosterType.Turner, Track.Name.Turner);
			Booster(BoosterType.Pin, Track.Name.Pin);
			Booster(BoosterType.Blender, Track.Name.Blender);

			// The amount sits in a child that is hidden while the booster is locked.
			void Booster(BoosterType type, Track.Name track)
			{
				var view = Add<Button>(type.ToString()).gameObject.AddComponent<BoosterView>();
				view.Type = type;
				view.Set("_track", track).Set("_lock", Child<Image>(view, "Lock").gameObject)
					.Set("AmountText", Child<TextMeshProUGUI>(Child<Transform>(view, "Counter"), "Amount"));
			}

			T Child<T>(Component parent, string name) where T : Component
			{
				var child = new GameObject(name);
				child.transform.SetParent(parent.transform, false);
				return child.GetComponent<T>() ?? child.AddComponent<T>();
			}
		}
	}
}
