using Spine.Unity;
using UnityEngine.UI;
using ValviNia.MetaCat;
using ValviNia.ViewsTagging;

namespace ValviNia.Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The cat room: the cat, its three requests and five mess views found by tag, the clear
		/// button and the way back to the menu. The installer's object is the GUIRoot.
		/// </summary>
		private static void CatScene()
		{
			Room(typeof(CatInstaller));
			Add<SkeletonAnimation>("Cat").gameObject.AddComponent<CatView>();
			foreach (var tag in new[] { "Bowl", "Balls", "Laser" })
			{
				Add<TaggedView>(tag).Set("Tag", tag).gameObject.AddComponent<CatEventActivator>();
			}
			foreach (var tag in new[] { "BallsMess", "LeaderboardMess", "GlassesMess", "LampMess", "FlowersMess" })
			{
				Add<TaggedView>(tag).Set("Tag", tag);
			}
			Add<Button>("MessClearButton").gameObject.AddComponent<MessClearButton>();
			Add<Button>("MenuRoomButton").gameObject.AddComponent<MenuRoomButton>();
		}
	}
}
