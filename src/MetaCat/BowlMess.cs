/*
 * Food bowl mess drawn by the cat view on index 1 instead of by its own object: an idle animation
 * while active, and a process animation when cleared.
 */
using UnityEngine;

namespace ValviNia.MetaCat
{
	public class BowlMess : MessUnit
	{
		private CatView _catView;

		public override MessId Id => MessId.Bowl;

		public BowlMess(GameObject view, CatView catView) : base(view)
		{
			_catView = catView;
		}

		public override void Deactivate()
		{
			if (!Active)
				return;

			base.Deactivate();
			// Index 1 is cleared only after the process animation completes.
			_catView.SetAnimation("chaos_foodbowl_process", 1)
				.Complete += entry => _catView.Clear(1);
		}

		public override void Init(bool active)
		{
			if (!active)
				return;

			_catView.SetAnimation("chaos_foodbowl_idle", 1);
		}
	}
}
