/*
 * Drives the game through Host.Commands scripts (click, wait, swap, Look, quit) and checks
 * achievements as AchievementsManager, the Root.Player save and the Play Games instance report
 * them. The tests share static game state, so each ends with quit, and those on a
 * Play.NewDataFolder folder read back what the previous run saved. Swap picks its swap by copying
 * the simple tiles' colours into a map and testing each neighbour swap there with Line and Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using ValviNia.Achievements;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Signals;
using ValviNia.Model;
using Xunit;

namespace ValviNia.Tests
{
	public class AchievementsTests
	{
		[Fact]
		public void NewRecordUnlocksWithItsLifeOnATopScoreAndNotAtZeroPoints()
		{
			var commands = BoardTests.EnterLevel();
			// Leaving before any swap ends on zero points, which must not count as a record even
			// though no score was set before.
			Play.LeaveLevel(commands, 10);
			Assert.False(AchievementsManager.IsUnlocked(Achievement.Kind.NewRecord));
			Assert.Equal(4, Root.Player.Lives.Amount);

			commands.Execute("click PlayClassic");
			commands.Execute("wait 5");
			// One hinted swap scores above zero, so this second exit beats the first and unlocks
			// NewRecord.
			BoardTests.SwapHintedMove(commands);
			Play.LeaveLevel(commands, 10);
			Assert.True(AchievementsManager.IsUnlocked(Achievement.Kind.NewRecord));
			// The exit cost a life and the achievement gave one.
			Assert.Equal(4, Root.Player.Lives.Amount);
			Assert.Contains("Message \"Achievement unlocked!\"", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void AnUnlockGivesItsRewardOnceAndStaysInTheSaveAndInGooglePlayGames()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			commands.Execute("click Close");
			AchievementsManager.Unlock(Achievement.Kind.JustTheBeginning);
			// The repeated Unlock and the Increment reach an already unlocked achievement; 400
			// coins after them shows the reward was paid only once.
			AchievementsManager.Unlock(Achievement.Kind.JustTheBeginning);
			AchievementsManager.Increment(Achievement.Kind.JustTheBeginning, 3);
			commands.Execute("wait 6");
			Assert.Equal(400, (int)Root.Player.Currency.Coins);
			Assert.True(PlayGamesPlatform.Instance.GetAchievement(Achievement.Convert(Achievement.Kind.JustTheBeginning)).IsUnlocked);
			commands.Execute("quit");

			// A second start on the same folder loads the save: the achievement stays unlocked and
			// loading pays nothing again.
			commands = Play.ToMenu(data);
			commands.Execute("wait 2");
			Assert.True(AchievementsManager.IsUnlocked(Achievement.Kind.JustTheBeginning));
			Assert.Equal(400, (int)Root.Player.Currency.Coins);
			commands.Execute("quit");
		}

		[Fact]
		public void FailedSwapsCountTowardTheirAchievementAGoodSwapStartsAgainAndTheTotalUnlocksIt()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			commands.Execute("click PlayClassic");
			commands.Execute("wait 5");
			commands.Execute("click Close");
			commands.Execute("wait 1");
			var failures = (IncrementalAchievement)AchievementsManager.GetAchievement(Achievement.Kind.DoesntWorkLikeThat);
			Swap(commands, false);
			Swap(commands, false);
			Assert.Equal(2, failures.Current);
			// A matching swap breaks the run of failures, and Current drops back to 0.
			Swap(commands, true);
			Assert.Equal(0, failures.Current);
			// Total failures in a row, counted from zero, unlock it, and MaxAchieved keeps that
			// best run.
			for (var i = 0; i < failures.Total; i++)
			{
				Swap(commands, false);
			}
			Assert.True(failures.Unlocked);
			Assert.Equal(failures.Total, failures.MaxAchieved);
			commands.Execute("quit");
		}

		/// <summary>
		/// The Pin clears the most common colour, green here: (I + 2J) % 6 leaves no line, nor does
		/// it with Red's cells taken by Green.
		/// </summary>
		[Fact]
		public void EachDamagedColourFeedsItsOwnAchievement()
		{
			var commands = BoardTests.EnterLevel();
			BoardTests.GiveOne(Root.Player.Boosters.Pin);
			commands.Execute("wait 3");
			// Colour 0 of the NoMove pattern is turned into colour 2, so those cells join one
			// colour and make it the most common.
			BoardTests.Recolor(BoardTests.Get<Field>(), BoardTests.Get<Field.View>(), c => BoardTests.NoMove(c) == 0 ? 2 : BoardTests.NoMove(c));
			var damaged = new List<ItemColor>();
			// Collects, by colour, every tile the signal reports in a state other than Initial.
			BoardTests.Get<ItemModelChanged>().Listen(i =>
			{
				if (i is Tile t && i.State != ItemState.Initial) damaged.Add(t.Color);
			});
			commands.Execute("click Pin");
			BoardTests.Settle(commands);
			// More than ten green tiles hit shows the Pin took the most common colour.
			Assert.True(damaged.Count(c => c == ItemColor.Green) > 10);
			foreach (var (color, kind) in new[] { (ItemColor.Green, Achievement.Kind.StPatricksDay), (ItemColor.Orange, Achievement.Kind.OrangeSky),
				(ItemColor.Yellow, Achievement.Kind.YellowCandyRoad) })
			{
				// Each colour's counter must equal the number of its own tiles hit, so no colour
				// feeds another's achievement.
				Assert.Equal(damaged.Count(c => c == color), ((IncrementalAchievement)AchievementsManager.GetAchievement(kind)).Current);
			}
			commands.Execute("quit");
		}

		[Fact]
		public void DayStreaksGrowTheDayAfterTheLastVisitHoldTheSameDayAndStartAgainAfterAGap()
		{
			var data = Play.NewDataFolder();
			Play.ToMenu(data).Execute("quit");
			// Last visit yesterday gives 1, a second visit the same day keeps 1, and another
			// day-after visit raises it to 2.
			Assert.Equal(1, Revisit(data, -1));
			Assert.Equal(1, Revisit(data, 0));
			Assert.Equal(2, Revisit(data, -1));
			Assert.False(AchievementsManager.IsUnlocked(Achievement.Kind.Comeback));
			// A two-day gap and a thirty-day gap both restart the streak at 0, and by then
			// Comeback is unlocked.
			Assert.Equal(0, Revisit(data, -2));
			Assert.Equal(0, Revisit(data, -30));
			Assert.True(AchievementsManager.IsUnlocked(Achievement.Kind.Comeback));
		}

		/// <summary>
		/// The menu's Achievements button opens the window: a row for every enabled kind, an
		/// incremental one with its progress.
		/// </summary>
		[Fact]
		public void TheAchievementsWindowListsEveryKindWithItsProgress()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			commands.Execute("wait 2");
			AchievementsManager.Increment(Achievement.Kind.BadLuck);
			commands.Execute("click Achievements");
			commands.Execute("wait 5");
			var screen = commands.Look();
			Assert.Equal(53, Regex.Matches(screen, "AchievementItem").Count);
			// The \r are removed so the \n in the pattern also matches Windows line ends; one
			// BadLuck increment shows as 33.33%.
			Assert.Matches("Title \"Bad Luck\"\n.*\n.*Progress \"33\\.33%\"", screen.Replace("\r", ""));
			commands.Execute("quit");
		}

		/// <summary>
		/// Starts again as if the last visit ended the given number of days ago, and reads the week
		/// streak.
		/// </summary>
		private static int Revisit(string data, int days)
		{
			// Negative days put the last visit in the past; the next start compares it with today
			// to grow, hold or restart the streak.
			Root.Player.LastEnter = DateTime.Now.AddDays(days);
			new Root().Dispose();
			var commands = Play.ToMenu(data);
			var streak = ((IncrementalAchievement)AchievementsManager.GetAchievement(Achievement.Kind.WeekInCandyWorld)).Current;
			commands.Execute("quit");
			return streak;
		}

		/// <summary>
		/// Swaps the first two neighbouring simple tiles whose swap makes a line of three, or makes
		/// none, once the board is still.
		/// </summary>
		private static void Swap(Host.Commands commands, bool matching)
		{
			BoardTests.Settle(commands);
			BoardTests.Move(commands);
			var field = Play.Container("Game").Resolve<Field>();
			// Only simple tiles go into the map; other items and empty cells are absent, which Run
			// treats like the board's edge.
			var colors = new Dictionary<Coords, ItemColor>();
			for (var j = 0; j < Field.Height; j++)
			for (var i = 0; i < Field.Width; i++)
			{
				var tile = field[i, j].Item as Tile;
				if (tile != null && tile.SuperType == SuperType.Simple)
				{
					colors[new Coords(i, j)] = tile.Color;
				}
			}
			// The board always holds a move, across or up.
			foreach (var a in colors.Keys.ToList())
			foreach (var b in new[] { new Coords(a.I + 1, a.J), new Coords(a.I, a.J + 1) })
			{
				// Skips neighbours missing from the map and swaps of equal colours, which change
				// nothing.
				if (!colors.ContainsKey(b) || colors[a] == colors[b])
				{
					continue;
				}
				var swapped = new Dictionary<Coords, ItemColor>(colors) { [a] = colors[b], [b] = colors[a] };
				// With matching true the first swap that makes a line at either end is taken; with
				// false, the first that makes none.
				if ((Line(swapped, a) || Line(swapped, b)) == matching)
				{
					commands.Execute($"swap {a.I} {a.J} {b.I} {b.J}");
					commands.Execute("wait 4");
					return;
				}
			}
			throw new InvalidOperationException("no such swap");
		}

		private static bool Line(Dictionary<Coords, ItemColor> colors, Coords at)
		{
			// A line of three through at needs two more of its colour on one axis: with one match
			// left and one right, 1 + 1 = 2.
			return new[] { new Coords(1, 0), new Coords(0, 1) }.Any(d => Run(colors, at, d.I, d.J) + Run(colors, at, -d.I, -d.J) >= 2);
		}

		private static int Run(Dictionary<Coords, ItemColor> colors, Coords at, int di, int dj)
		{
			var count = 0;
			ItemColor color;
			// Counts steps from at while each cell holds at's colour, stopping at the first other
			// colour or missing cell.
			while (colors.TryGetValue(new Coords(at.I + di * (count + 1), at.J + dj * (count + 1)), out color) && color == colors[at])
			{
				count++;
			}
			return count;
		}
	}
}
