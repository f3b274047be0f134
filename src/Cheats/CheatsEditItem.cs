/*
 * Base for one editable cheat field that can reload its displayed value.
 */
namespace ValviNia.Cheats {
	using UnityEngine;

	public abstract class CheatsEditItem : MonoBehaviour {
		public abstract void UpdateView ();
	}
}
