/*
 * Mess unit whose only effect is showing or hiding its scene object.
 */
using UnityEngine;

namespace ValviNia.MetaCat
{
	public class BallsMess : MessUnit
	{
		public BallsMess(GameObject view) : base(view) { }
		public override MessId Id => MessId.Ball;
		public override void Init(bool active) { }
	}
}
