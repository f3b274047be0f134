using System;
using ValviNia.Extensions;
using Mitaro.Obscuring;

namespace ValviNia.Model
{
	public class ProgressData : Observable
	{
		private int _points;

		private CryptedInt _level = 1;

		public int Points
		{
			get { return _points; }
			set
			{
				_points = value;
				PointsChanged.InvokeNotNull(value);
			}
		}

		public CryptedInt Level
		{
			get { return _level; }
			set
			{
				_level = value;
				LevelChanged.InvokeNotNull(value);
			}
		}

		/// <summary>
		/// The level whose rewards were given last.
		/// </summary>
		public CryptedInt PreviousLevel { get; set; } = 1;

		/// <summary>
		/// The points the progress bar showed last.
		/// </summary>
		public int PreviousScore { get; set; }

		public CryptedInt ClassicTopScore { get; set; }

		public CryptedInt TimeTrialTopScore { get; set; }

		/// <summary>
		/// Raised with the new points on every Points assignment.
		/// </summary>
		[field: IgnoreChangeCheck]
		public event Action<int> PointsChanged;

		/// <summary>
		/// Raised with the new level on every Level assignment.
		/// </summary>
		[field: IgnoreChangeCheck]
		public event Action<int> LevelChanged;
	}
}
