/*
 * Drives the game through text commands (click, wait, swap, quit) and checks how scored points
 * raise the player's level, which rewards each level grants, how lives come back on a timer, and
 * when the daily bonus window opens. Each test boots its own session and reads the results from
 * Root.Player and from the screen text returned by Look. Tests that must survive a restart pass
 * the same data folder to a second ToMenu call, so the second session loads what the first one
 * saved.
 */
using System;
using ValviNia.Counters;
using ValviNia.Game.Counters;
using ValviNia.Model;
using Xunit;

namespace ValviNia.Tests
{
	public class ProgressTests
	{
		[Fact]
		public void AFinishedLevelAddsItsScoreToThePointsAndPastAThresholdGivesTheNewLevelWithItsReward()
		{
			var commands = Play.ToMenu();
			// Closes the window that covers the menu on start, the daily window on a first start
			// as the last test shows, so the menu buttons can be clicked.
			commands.Execute("click Close");
			commands.Execute("click PlayClassic");
			commands.Execute("wait 5");
			// The five-second wait lets the level load so its Game container can be resolved; the
			// score is written straight into the counter, and LeaveLevel then ends the level with
			// these 600 points.
			Play.Container("Game").Resolve<ScoresCounter>().Amount = 600;
			// Below the record, so New Record gives back no life.
			Root.Player.Progress.ClassicTopScore = 1000;
			Play.LeaveLevel(commands, 6);

			Assert.Equal(600, Root.Player.Progress.Points);
			// The second test shows 560 points still mean level 2, so 600 reaches level 3, whose
			// reward unlocks the Turner with three of them.
			Assert.Equal(3, (int)Root.Player.Progress.Level);
			Assert.False(Root.Player.Boosters.Turner.Locked);
			Assert.Equal(3, Root.Player.Boosters.Turner.Amount);
			// Four lives out of the five the game starts with (ShopTests expects five) means the
			// played level kept the life it cost.
			Assert.Equal(4, Root.Player.Lives.Amount);
			var screen = commands.Look();
			Assert.Contains("Level \"3\"", screen);
			Assert.Contains("Count \"4\"", screen);
			commands.Execute("quit");
		}

		[Fact]
		public void PointsMustPassEachThresholdAndEveryLevelGrantsOnlyItsOwnRewardOnce()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			var progress = Root.Player.Progress;
			// 560 sits exactly on a threshold and the level stays 2, so a threshold counts only
			// once points are past it.
			progress.Points = 560;
			Assert.Equal(2, (int)progress.Level);
			progress.Points = 561;
			// One jump from 561 to 1001 gives level 4, which unlocks the Pin with none in stock,
			// while the Turner count stays 3: level 3's reward is not granted again.
			progress.Points = 1001;
			Assert.Equal(4, (int)progress.Level);
			Assert.Equal(3, Root.Player.Boosters.Turner.Amount);
			Assert.False(Root.Player.Boosters.Pin.Locked);
			Assert.Equal(0, Root.Player.Boosters.Pin.Amount);
			Assert.Contains("PlayTimeTrial [button, off]", commands.Look());

			progress.Points = 1002;
			// This jump crosses several thresholds at once; the wait lets the menu redraw, so the
			// Time Trial button is on by level 9 while the wheel stays locked.
			progress.Points = 9538;
			commands.Execute("wait 1");
			Assert.Equal(9, (int)progress.Level);
			Assert.Equal(3, Root.Player.Boosters.Turner.Amount);
			Assert.Equal(3, Root.Player.Boosters.Pin.Amount);
			Assert.Equal(100, (int)Root.Player.Currency.Coins);
			Assert.Equal(6, Root.Player.Lives.Amount);
			Assert.True(Root.Player.Wheel.Locked);
			Assert.Contains("PlayTimeTrial [button]", commands.Look());

			// The +1 puts the points just past the level 15 threshold, since a threshold itself
			// does not count.
			progress.Points = Levels.LevelToPoints(15) + 1;
			commands.Execute("wait 1");
			Assert.False(Root.Player.Wheel.Locked);
			Assert.Contains("Wheel [button]", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void ALifeComesBackEveryThirtyMinutesAlsoWhileClosedButNeverPastFive()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			commands.Execute("click Close");
			// Five lives minus three leaves two; a timer 1790 seconds old is ten seconds short of
			// the 1800 seconds in thirty minutes, so no life comes back.
			Resource.AddModel(Resource.Type.Lives, -3);
			Root.Player.Lives.Timer = DateTime.UtcNow.AddSeconds(-1790);
			commands.Execute("wait 1");
			Assert.Equal(2, Root.Player.Lives.Amount);

			// 2400 seconds is forty minutes: one life comes back, and ten minutes into the next
			// thirty leave about twenty, shown as 19: after the one-second wait.
			Root.Player.Lives.Timer = DateTime.UtcNow.AddSeconds(-2400);
			commands.Execute("wait 1");
			Assert.Equal(3, Root.Player.Lives.Amount);
			var screen = commands.Look();
			Assert.Contains("Count \"3\"", screen);
			Assert.Contains("Cooldown \"19:", screen);

			// Five hours pass while the game is closed; the next start stops at five lives instead
			// of adding ten, and the cooldown reads FULL.
			Root.Player.Lives.Timer = DateTime.UtcNow.AddHours(-5);
			commands.Execute("quit");
			commands = Play.ToMenu(data);
			Assert.Equal(5, Root.Player.Lives.Amount);
			Assert.Contains("Cooldown \"FULL\"", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void TheDailyBonusOpensOnceADayAndGivesOneBoxReward()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			Assert.Contains("DailyWindow", commands.Look());
			commands.Execute("click Close");
			commands.Execute("quit");

			// Closing the window without opening a box did not use up the day, so it opens again
			// on this start.
			commands = Play.ToMenu(data);
			Assert.Contains("DailyWindow", commands.Look());
			var before = Gifts();
			commands.Execute("click Box1");
			commands.Execute("wait 6");
			commands.Execute("click Close");
			commands.Execute("wait 2");
			// Gifts sums every kind of box reward, so whichever box is opened, the sum rises by
			// exactly one.
			Assert.Equal(before + 1, Gifts());
			Assert.DoesNotContain("DailyWindow", commands.Look());
			commands.Execute("quit");

			commands = Play.ToMenu(data);
			Assert.DoesNotContain("DailyWindow", commands.Look());
			// Moving the last show a day back makes the next start treat the bonus as due again.
			Root.Player.LastDailyShowTime = DateTime.Now.AddDays(-1);
			commands.Execute("quit");
			commands = Play.ToMenu(data);
			Assert.Contains("DailyWindow", commands.Look());
			commands.Execute("quit");
		}

		/// <summary>
		/// Each box holds a life, 200 points, a Blender or a spin.
		/// </summary>
		private static int Gifts()
		{
			// Points are divided by 200 in integer arithmetic, so a 200-point box adds exactly one
			// to the sum.
			return Root.Player.Lives.Amount + Root.Player.Progress.Points / 200 + Root.Player.Boosters.Blender.Amount
				+ Root.Player.Wheel.Spins;
		}
	}
}
