/*
 * Mess unit whose only effect is showing or hiding its scene object.
 */
using UnityEngine;

namespace ValviNia.MetaCat
{
	public class FlowersMess : MessUnit
	{
		public FlowersMess(GameObject view) : base(view) { }
		public override MessId Id => MessId.Flowers;
		public override void Init(bool active) { }
	}
}
