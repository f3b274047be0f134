using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ValviNia.Ambient;
using ValviNia.Counters.Views;
using ValviNia.Game;
using ValviNia.Languages;
using ValviNia.Menu;
using ValviNia.Rooms;
using ValviNia.SoundFX;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Achievements;

namespace ValviNia.Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The menu: play per mode, shop, wheel, leaderboards, achievements and cat room buttons, the level
		/// progress, the granny and the kitchen's tappable decorations. The lives, coins and paws buttons
		/// come with Prefabs/TopButtons (GUIInitializer).
		/// </summary>
		private static void MenuScene()
		{
			Room(typeof(MenuInstaller));
			// The menu sits under a canvas: what the tutorial lifts out (the second play button, the
			// progress) goes back into this scene.
			var canvas = new GameObject("Canvas").transform;

			Locking<PlayButton>("PlayTimeTrial", LocalizationItem.ButtonTimeTrial, 8).Set("_mode", GameMode.TimeTrial);
			Locking<PlayButton>("PlayClassic", LocalizationItem.ButtonPlay, 0).Set("_mode", GameMode.Classic);
			Locking<WheelButton>("Wheel", LocalizationItem.ButtonWheel, 15);
			Clickable<OpenShopButton>("Shop");
			var leaderboards = Clickable<LeaderboardButton>("Leaderboards");
			leaderboards.Set("_locked", Child<Transform>(leaderboards, "Locked").gameObject)
				.Set("_unlocked", Child<Transform>(leaderboards, "Unlocked").gameObject);
			// The scene's own click lists open the achievements window and go to the cat room.
			Clickable<Button>("Achievements").onClick.AddListener(() => WindowsManager.Open<AchievementsWindow>());
			Clickable<Button>("Cat").onClick.AddListener(() => RoomManager.GoTo(RoomId.Cat));

			var progress = Child<ProgressCounterView>(canvas, "Progress");
			var bar = Child<ProgressBar>(progress, "Bar");
			bar.Set("_image", Child<Image>(bar, "Fill")).Set("_text", Child<TextMeshProUGUI>(bar, "Points"));
			var reward = Child<RewardView>(progress, "Reward");
			reward.Set("_image", Child<Image>(reward, "Icon")).Set("_amount", Child<TextMeshProUGUI>(reward, "Amount"))
				.Set("_lock", Child<Image>(reward, "Lock").gameObject);
			progress.Set("_progress", bar).Set("_levelText", Child<TextMeshProUGUI>(progress, "Level")).Set("_rewardIcon", reward)
				.Set("_effect", Child<ParticleEffect>(progress, "Effect"));

			// The kitchen's decorations stand apart in the room; each plays its sound and animation when tapped.
			Ambient("Lamp", Track.Name.Lamp, -1.5f, 3.5f);
			Ambient("Picture", Track.Name.Picture, 1.5f, 3f);
			Ambient("Chair", Track.Name.Chair, -1.8f, -2.5f);
			Ambient("Gaspar", Track.Name.Gaspar, 1.8f, -3f);

			void Ambient(string name, Track.Name track, float x, float y)
			{
				// AmbientItem brings its collider and skeleton ([RequireComponent]).
				Add<AmbientItem>(name).Set("_track", track).transform.position = new Vector3(x, y, 0);
			}

			T Child<T>(Component parent, string name) where T : Component
			{
				var child = new GameObject(name);
				child.transform.SetParent(parent.transform, false);
				return child.GetComponent<T>() ?? child.AddComponent<T>();
			}

			T Clickable<T>(string name) where T : Component
			{
				var button = Child<Image>(canvas, name).gameObject.AddComponent<Button>();
				return button.GetComponent<T>() ?? button.gameObject.AddComponent<T>();
			}

			T Locking<T>(string name, LocalizationItem text, int opensOnLevel) where T : LockingButton
			{
				var button = Clickable<T>(name);
				Child<TextMeshProUGUI>(button, "Text");
				return button.Set("_openTextItem", text).Set("_opensOnLevel", opensOnLevel);
			}
		}
	}
}
