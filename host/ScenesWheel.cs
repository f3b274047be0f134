using UnityEngine;
using ValviNia.Ambient;
using ValviNia.UI.Wheel;

namespace ValviNia.Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The wheel room: the wheel with its arrow, the roll and cancel buttons and the granny. The
		/// installer's object is the GUIRoot.
		/// </summary>
		private static void WheelScene()
		{
			Room(typeof(WheelInstaller));
			var arrow = new GameObject("Arrow");
			arrow.transform.SetParent(new GameObject("Wheel").transform);
			var coins = new GameObject("CoinsView");
			coins.SetActive(false);
			Add<RollButton>("RollButton").Set("_arrowTransform", arrow.transform)
				.Set("_views", new[] { new GameObject("LivesView"), coins });
			Add<CancelButton>("CancelButton");
			Add<WheelGranny>("WheelGranny");
		}
	}
}
