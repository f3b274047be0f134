/*
 * Tests the device services as the platform bridges report them on the console: Log swaps
 * Console.Out for a StringWriter around an action, and the helpers pick analytics events,
 * notification schedules and opened URLs out of that text. Connectivity runs through the static
 * Engine.InternetReachability, so tests that change it restore LAN reachability in a finally, and
 * static event handlers are detached the same way.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using ValviNia.Ads;
using ValviNia.Analytics;
using ValviNia.Languages;
using ValviNia.Model;
using ValviNia.Tools;
using Redist.Core;
using Xunit;

namespace ValviNia.Tests
{
	public class DeviceServicesTests
	{
		[Fact]
		public void BootStartsAppsFlyerAndReadsTheDeviceId()
		{
			Host.Commands commands = null;
			var log = Log(() => commands = Play.ToMenu());
			Assert.Contains("[appsflyer] init(\"YOUR_APPSFLYER_DEV_KEY\", \"AppsFlyerTrackerCallbacks\")", log);
			Assert.Contains("[android] com.brileren.plugins.UnityIdBridge.GetAndroidID()", log);
			commands.Execute("quit");
		}

		[Fact]
		public void AnEventCarriesTheCommonFieldsFromTheSave()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			Root.Player.Currency.Coins = 77;
			Root.Player.Boosters.Pin.Amount = 2;
			Root.Player.Boosters.Blender.Amount = 1;
			Root.Player.Lives.Amount = 3;
			Root.Player.Progress.Points = 40;
			Root.Player.GamesPlayed = 6;
			// The settings event serves as a sample of the fields every event carries.
			var json = Events(Log(ValviNia.Analytics.Events.Settings)).Single();

			Assert.Equal("10.5", (string)json["event_id"]);
			Assert.Equal("1.0-1", (string)json["app_version"]);
			Assert.Equal(77, (int)json["balance_coin"]);
			// balance_item adds up the boosters: 2 Pins + 1 Blender = 3.
			Assert.Equal(3, (int)json["balance_item"]);
			Assert.Equal(3, (int)json["balance_attempts"]);
			Assert.Equal(40, (int)json["location_star_total"]);
			Assert.Equal(6, (int)json["game_count"]);
			Assert.Equal("N/A", (string)json["location_mode"]);
			// install_time is the saved install time as a Unix timestamp.
			Assert.Equal(DateTime.Parse(Root.Player.InstallTime).ToUnixTimeStamp(), (double)json["install_time"]);

			// Out of a level location_mode is N/A; the event sent on entering one carries Classic.
			var inLevel = Events(Log(() => { commands.Execute("click PlayClassic"); commands.Execute("wait 5"); }));
			Assert.Contains(inLevel, e => (string)e["event_id"] == "2.2" && (string)e["location_mode"] == "Classic");
			commands.Execute("quit");
		}

		[Fact]
		public void TheShopVideoGivesThirtyCoinsAndReachesALaterReadyListener()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			var ready = 0;
			Action onReady = () => ready++;
			// Added after the game started, the handler must still get the one ready call the
			// video brings.
			VideoAds.OnReady += onReady;
			commands.Execute("click Shop");
			commands.Execute("wait 1");
			var log = Log(() => commands.Execute("click FreeCoins"));
			commands.Execute("wait 1");
			// Detached before the asserts, so the static event keeps no handler of this test.
			VideoAds.OnReady -= onReady;

			Assert.Equal(30, (int)Root.Player.Currency.Coins);
			Assert.Contains("\"event_id\":\"10.24\"", log);
			Assert.Equal(1, ready);
			commands.Execute("quit");
		}

		[Fact]
		public void AVideoAskedForBeforeTapjoyConnectsFailsAtOnce()
		{
			// Unreachable from the start, so the video service never connects.
			Engine.InternetReachability = NetworkReachability.NotReachable;
			try
			{
				var commands = Play.ToMenu();
				bool? shown = null;
				VideoAds.Show(success => shown = success);
				// The callback has already run with false when Show returns.
				Assert.False(shown);
				commands.Execute("quit");
			}
			finally
			{
				Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		[Fact]
		public void AnUnpaidCoinPackIsReportedAsClickedAndCancelled()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			commands.Execute("click Shop");
			commands.Execute("wait 1");
			var events = Events(Log(() => commands.Execute("click BuyCoins1000")));

			// An unpaid pack gives a click event and then a cancel event, both naming the pack.
			Assert.Equal(new[] { "6.1", "6.3" }, events.Select(e => (string)e["event_id"]));
			Assert.All(events, e => Assert.Equal("Coins1000", (string)e["text1"]));
			commands.Execute("quit");
		}

		[Fact]
		public void APauseSchedulesTheLivesReminderAtTheFullCooldownOnlyWhenLivesAreMissingAndByDay()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			var text = Localization.GetText(LocalizationItem.PushLives);
			// With full lives a pause schedules no lives reminder.
			Assert.Null(LivesReminder(commands, text));

			// Two lives missing, the cooldown made to end tomorrow at 15:00 (or 22:00, out of the day hours).
			Root.Player.Lives.Amount = 3;
			var cooldown = (int)(DateTime.Today.AddDays(1).AddHours(15) - DateTime.Now).TotalSeconds;
			// Two missing lives at 1800 seconds each: a Timer 3600 seconds before the wanted end
			// makes the full cooldown end cooldown seconds from now, give or take the clock during
			// the call.
			Root.Player.Lives.Timer = DateTime.UtcNow.AddSeconds(cooldown - 2 * 1800);
			Assert.InRange(LivesReminder(commands, text).Value, cooldown - 2, cooldown + 1);

			Root.Player.Lives.Timer = Root.Player.Lives.Timer.AddHours(7);
			Assert.Null(LivesReminder(commands, text));
			commands.Execute("quit");
		}

		[Fact]
		public void ConnectivityChangesAreReportedOnceEach()
		{
			var connected = 0;
			var disconnected = 0;
			Action onConnected = () => connected++;
			Action onDisconnected = () => disconnected++;
			Internet.GotConnected += onConnected;
			Internet.GotDisconnected += onDisconnected;
			try
			{
				var commands = Play.ToMenu();
				// The start reports one connection; each later change is seen within the 3-second
				// wait and reported once.
				Assert.Equal((1, 0), (connected, disconnected));
				Engine.InternetReachability = NetworkReachability.NotReachable;
				commands.Execute("wait 3");
				Assert.Equal((1, 1), (connected, disconnected));
				Engine.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
				commands.Execute("wait 3");
				Assert.Equal((2, 1), (connected, disconnected));
				commands.Execute("quit");
			}
			finally
			{
				Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Internet.GotConnected -= onConnected;
				Internet.GotDisconnected -= onDisconnected;
			}
		}

		[Fact]
		public void TheReportButtonComposesTheSupportMailOnlyOnLine()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			Engine.InternetReachability = NetworkReachability.NotReachable;
			try
			{
				// Offline the button opens nothing and shows a message instead.
				Assert.DoesNotContain("mailto:", Log(() => commands.Execute("click ReportButton")));
				Assert.Contains("Message \"No internet connection\"", commands.Look());
			}
			finally
			{
				Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
			var log = Log(() => commands.Execute("click ReportButton"));
			// Subject and body are URL-encoded: %20 for spaces, %3A for colons and %0A for line
			// breaks.
			Assert.Contains("[url] mailto:android.support@studio.example?subject=ValviNia%20bug%20report&body=Id%3A%20", log);
			Assert.Contains("Version%3A%201.0-1%0ADevice%3A%20Stand-in%20Device", log);
			commands.Execute("quit");
		}

		/// <summary>
		/// Pauses and resumes; the seconds of the lives reminder scheduled on pause, if any.
		/// </summary>
		private static int? LivesReminder(Host.Commands commands, string text)
		{
			var log = Log(() => commands.Execute("pause"));
			// Every resume must clear the notifications the pause scheduled.
			Assert.Contains("clearLocalNotifications()", Log(() => commands.Execute("resume")));
			var match = Regex.Match(log, "scheduleLocalNotification\\(\"" + Regex.Escape(text) + "\", (\\d+)\\)");
			// Null when no schedule with the reminder text was logged.
			return match.Success ? int.Parse(match.Groups[1].Value) : (int?)null;
		}

		/// <summary>
		/// The analytics events handed to the Android bridge, in order.
		/// </summary>
		private static JObject[] Events(string log)
		{
			// The event JSON is the quoted second argument of each bridge call; the greedy match
			// runs to the last closing brace before the app id argument.
			return Regex.Matches(log, "forwardEventToMitaro\\([^,]+, \"(\\{.*\\})\", \"YOUR_ANALYTICS_APP_ID\"\\)")
				.Select(m => JObject.Parse(m.Groups[1].Value)).ToArray();
		}

		private static string Log(Action act)
		{
			var output = Console.Out;
			var log = new StringWriter();
			Console.SetOut(log);
			try
			{
				act();
			}
			finally
			{
				// Restored in finally so a failing action doesn't leave the console captured for
				// later tests.
				Console.SetOut(output);
			}
			return log.ToString();
		}
	}
}
