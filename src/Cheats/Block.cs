/*
 * Base for a cheats panel tied to one scene, whose ParentScene name is the key CheatsMenu uses;
 * refreshing a block refreshes every injected edit item.
 */
namespace ValviNia.Cheats {
	using System.Collections.Generic;
	using UnityEngine;
	using Zenject;

	public abstract class Block : MonoBehaviour {
		[Inject] private List<CheatsEditItem> _items;

		public abstract string ParentScene { get; }
		public void UpdateView () {
			foreach (CheatsEditItem item in _items)
				item.UpdateView ();
		}
	}
}
