using System;
using ValviNia.Extensions;

namespace ValviNia.Model
{
	public class LivesData : Observable
	{
		private const int FULL = 5;

		private int _amount = FULL;

		public int Amount
		{
			get { return _amount; }
			set
			{
				// A new regeneration period starts when a life comes back or when the first one
				// is spent from full; spending more leaves the running period as it is.
				if (value > _amount || _amount >= FULL)
				{
					Timer = DateTime.UtcNow;
				}
				_amount = value;
				OnLivesChange.InvokeNotNull();
			}
		}

		/// <summary>
		/// UTC start of the current regeneration period. Declared after Amount, so a load sets it
		/// after the Amount setter has moved it.
		/// </summary>
		public DateTime Timer { get; set; } = DateTime.UtcNow;

		public event Action OnLivesChange;
	}
}
