/*
 * Mess unit that only shows or hides its scene object.
 */
using UnityEngine;

namespace ValviNia.MetaCat
{
	public class LampMess : MessUnit
	{
		public LampMess(GameObject view) : base(view) { }
		public override MessId Id => MessId.Lamp;
		public override void Init(bool active) { }
	}
}
