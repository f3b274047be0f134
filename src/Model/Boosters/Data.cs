using System;
using ValviNia.Extensions;

namespace ValviNia.Model.Boosters
{
	/// <summary>
	/// One booster's saved state. Change is raised on every Amount or Locked assignment.
	/// </summary>
	public class Data : Observable
	{
		private int _amount;

		private bool _locked = true;

		public int Amount
		{
			get { return _amount; }
			set
			{
				_amount = value;
				Change.InvokeNotNull();
			}
		}

		/// <summary>
		/// Starts locked; a level reward unlocks it.
		/// </summary>
		public bool Locked
		{
			get { return _locked; }
			set
			{
				_locked = value;
				Change.InvokeNotNull();
			}
		}

		public bool WasUnlockShown { get; set; }

		public event Action Change;
	}
}
