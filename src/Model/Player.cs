using System;
using System.Linq;
using System.Runtime.Serialization;
using ValviNia.Extensions;
using Mitaro.Obscuring;

namespace ValviNia.Model
{
	/// <summary>
	/// The saved game: the player's own counters plus one node per area. The nodes are bound in
	/// the container by NodesInstaller, so a load fills them in place.
	/// </summary>
	public class Player : Observable
	{
		public LivesData Lives { get; } = new LivesData();
		public BoostersData Boosters { get; } = new BoostersData();
		public CurrencyData Currency { get; } = new CurrencyData();
		public ProgressData Progress { get; } = new ProgressData();
		public Settings Settings { get; } = new Settings();
		public PurchasesData Purchases { get; } = new PurchasesData();
		public AchievementsData Achievements { get; } = new AchievementsData();
		public WheelData Wheel { get; } = new WheelData();
		public CatData Cat { get; } = new CatData();
		public TutorialsData Tutorials { get; } = new TutorialsData();

		[IgnoreChangeCheck]
		private double _timePlayed;

		/// <summary>
		/// Milliseconds played over all sessions. Each read adds the time since the previous
		/// read, so every save holds it up to date; it never triggers a save by itself.
		/// </summary>
		public double TimePlayed
		{
			get { return _timePlayed += TimeExtensions.PlayedSinceLastCheck; }
			set { _timePlayed = value; }
		}

		/// <summary>
		/// Local time of the first start, as text; Analytics parses it back.
		/// </summary>
		public string InstallTime { get; set; } = DateTime.Now.ToString();

		public bool LoginedBefore { get; set; }

		public CryptedInt TotalPoints { get; set; }

		public int LevelsWon { get; set; }

		public int GamesPlayed { get; set; }

		public int ClassicPlayed { get; set; }

		/// <summary>
		/// Starts at the first start, so a new player is not taken for one coming back.
		/// </summary>
		public DateTime LastEnter { get; set; } = DateTime.Now;

		public DateTime LastDailyShowTime { get; set; }

		public bool RateShown { get; set; }

		/// <summary>
		/// Observable compares the nodes by reference only, so each node is asked as well. Every
		/// check runs, so every snapshot is refreshed.
		/// </summary>
		public new bool AnythingChanged()
		{
			return new[]
			{
				base.AnythingChanged(),
				Lives.AnythingChanged(),
				Boosters.AnythingChanged(),
				Currency.AnythingChanged(),
				Progress.AnythingChanged(),
				Settings.AnythingChanged(),
				Purchases.AnythingChanged(),
				Achievements.AnythingChanged(),
				Wheel.AnythingChanged(),
				Cat.AnythingChanged(),
				Tutorials.AnythingChanged()
			}.Any(changed => changed);
		}

		/// <summary>
		/// What was just loaded is what is stored, so it does not count as a change.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			AnythingChanged();
		}
	}
}
