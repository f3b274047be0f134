/*
 * Bed mess drawn by the cat view on index 2 instead of by its own object: an idle animation while
 * active, and a process animation when cleared.
 */
using UnityEngine;

namespace ValviNia.MetaCat
{
	public class BedMess : MessUnit
	{
		private CatView _catView;

		public override MessId Id => MessId.Bed;

		public BedMess(GameObject view, CatView catView) : base(view)
		{
			_catView = catView;
		}

		public override void Deactivate()
		{
			if (!Active)
				return;

			base.Deactivate();
			// Index 2 is cleared only after the process animation completes.
			_catView.SetAnimation("chaos_sleepbowl_process", 2)
				.Complete += entry => _catView.Clear(2);
		}

		public override void Init(bool active)
		{
			if (!active)
				return;

			_catView.SetAnimation("chaos_sleepbowl_idle", 2);
		}
	}
}
