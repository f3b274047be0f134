/*
 * Mess unit whose only effect is showing or hiding its scene object.
 */
using UnityEngine;

namespace ValviNia.MetaCat
{
	public class GlassesMess : MessUnit
	{
		public GlassesMess(GameObject view) : base(view) { }
		public override MessId Id => MessId.Glasses;
		public override void Init(bool active) { }
	}
}
