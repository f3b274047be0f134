/*
 * Creates the TopButtons prefab under the GUI root when constructed. On Initialize it toggles the
 * prefab's children by index and resets its scale to one.
 */
using UnityEngine;
using Zenject;

namespace ValviNia.MetaCat
{
	public class PawsButtonInitializer : IInitializable
	{
		private GameObject _buttons;

		public PawsButtonInitializer(IInstantiator intantiator,
			[Inject(Id = "GUIRoot")] Transform parent)
		{
			_buttons = intantiator.InstantiatePrefabResource("Prefabs/TopButtons", parent);
		}

		public void Initialize()
		{
			// Relies on the prefab's child order, so reordering children changes which objects
			// show.
			_buttons.transform.GetChild(1).gameObject.SetActive(true);
			_buttons.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
			_buttons.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
			_buttons.transform.GetChild(0).gameObject.SetActive(false);
			_buttons.transform.localScale = Vector3.one;
		}
	}
}
