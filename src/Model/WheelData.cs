/*
 * Holds the wheel's spin count and locked flag; each setter stores the value and then raises
 * OnDataChange, even when the value has not changed.
 */
using System;
using ValviNia.Extensions;

namespace ValviNia.Model
{
	public class WheelData : Observable
	{
		private int _spins;

		private bool _locked = true;

		public int Spins
		{
			get { return _spins; }
			set
			{
				_spins = value;
				OnDataChange.InvokeNotNull();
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
				OnDataChange.InvokeNotNull();
			}
		}

		public event Action OnDataChange;
	}
}
