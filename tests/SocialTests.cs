/*
 * Checks the social features: sign-in through the platform's button once the device is online,
 * posting a game-over score to leaderboards, the cloud save, and a game-room build that talks to
 * the game's server. StartNewProcess clears the sign-in state, boots the GameRoomFree build and
 * logs each request's method name before Server.Handle answers it, so tests can check which
 * requests went out and in what order. Tests that change reachability, platform or sign-in put
 * them back in finally blocks, since this state outlives a single test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Facebook.Unity;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using ValviNia.Configurations;
using ValviNia.Game.Counters;
using ValviNia.Model;
using ValviNia.Rooms;
using ValviNia.ServerCommunications;
using ValviNia.Social;
using Xunit;

namespace ValviNia.Tests
{
	public class SocialTests
	{
		[Fact]
		public void TheGameCenterButtonSignsInOnceTheDeviceIsOnline()
		{
			// Offline before the boot, so no sign-in can happen on start.
			Engine.InternetReachability = NetworkReachability.NotReachable;
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			Assert.False(SocialPlatform.Logined);

			commands.Execute("click GameCenterButton");
			commands.Execute("wait 1");
			commands.Execute("click Login");
			Assert.Contains("Sign in to Google Play Games", commands.Look());
			Assert.False(SocialPlatform.Logined);

			Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			// The same Login click, once online, signs in and marks the player as having signed in
			// before.
			commands.Execute("click Login");
			Assert.True(SocialPlatform.Logined);
			Assert.Contains("You are signed in to Google Play Games", commands.Look());
			Assert.True(Root.Player.LoginedBefore);
			commands.Execute("quit");
		}

		[Fact]
		public void AGameOverPostsTheScoreThatTheLeaderboardsWindowShowsAndMakesTheLeader()
		{
			var commands = Play.ToMenu();
			var leader = new List<string>();
			// Collects every leaderboard id passed to BecameLeader; the handler is removed as soon
			// as the level is left.
			System.Action<string> became = leader.Add;
			Leaderboards.BecameLeader += became;
			commands.Execute("click Close");
			commands.Execute("click PlayClassic");
			commands.Execute("wait 5");
			Play.Container("Game").Resolve<ScoresCounter>().Amount = 250;
			Play.LeaveLevel(commands, 3);
			Leaderboards.BecameLeader -= became;

			Assert.Equal(250, (int)Root.Player.TotalPoints);
			Assert.Contains(Leaderboards.Convert(LeaderboardsType.Classic), leader);
			commands.Execute("click Leaderboards");
			commands.Execute("wait 1");
			var screen = commands.Look();
			Assert.Contains("Name \"Local Player\"", screen);
			Assert.Contains("Score \"250\"", screen);
			commands.Execute("quit");
		}

		[Fact]
		public void ASignInLoadsACloudSaveOnlyWhenItHasMorePlayTime()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			Root.Player.Progress.Points = 200;
			commands.Execute("wait 2");
			commands.Execute("quit");

			// Deleting the local prefs leaves only the cloud copy, and the two-second wait above
			// gave the save time to go up, so 200 points come back from it.
			File.Delete(Path.Combine(data, "PlayerPrefs.json"));
			commands = Play.ToMenu(data);
			Assert.Equal(200, (int)Root.Player.Progress.Points);

			// Off line the save stays local, so the cloud keeps less play time than the device.
			Engine.InternetReachability = NetworkReachability.NotReachable;
			Root.Player.Progress.Points = 300;
			commands.Execute("wait 2");
			commands.Execute("quit");

			// This start signs in online, but the cloud copy has less play time, so the local 300
			// points are kept.
			Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			commands = Play.ToMenu(data);
			Assert.True(SocialPlatform.Logined);
			Assert.Equal(300, (int)Root.Player.Progress.Points);
			commands.Execute("quit");
		}

		[Fact]
		public void AGameRoomBuildAuthenticatesWithTheServerBeforeItKeepsScoresAndTheSaveThere()
		{
			try
			{
				// Off line a game over leaves the level, and its score waits for the sign-in.
				var data = Play.NewDataFolder();
				var methods = new List<string>();
				Engine.InternetReachability = NetworkReachability.NotReachable;
				var commands = StartNewProcess(data, methods);
				// Eight seconds cover the boot to the menu, as StartTests expects.
				commands.Execute("wait 8");
				commands.Execute("click Close");
				commands.Execute("click PlayClassic");
				commands.Execute("wait 5");
				Play.Container("Game").Resolve<ScoresCounter>().Amount = 250;
				Play.LeaveLevel(commands, 3);
				Assert.Equal(RoomId.Menu, RoomManager.Current.Id);
				// Offline, the game over still returns to the menu while no request has been sent.
				Assert.Empty(methods);

				Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				commands.Execute("wait 2");
				Assert.Equal(Remote.AuthState.Authenticated, Remote.Auth);
				// The first request is auth, and the progress is loaded after it.
				Assert.Equal("auth", methods.First());
				Assert.Contains("load_progress", methods);
				// The rows come in one answer.
				var answers = new List<IEnumerable<LeaderboardInfo>>();
				Leaderboards.GetRows(Leaderboards.Convert(LeaderboardsType.Classic), answers.Add);
				commands.Execute("wait 1");
				// Single also proves the callback ran once, with the score posted off line now
				// ranked first.
				Assert.Contains(Assert.Single(answers), row => row.Points == 250 && row.Name == "Local Player" && row.Rank == 1);

				// A post made off line fails at once and leaves the next one free to go.
				bool? posted = null;
				Engine.InternetReachability = NetworkReachability.NotReachable;
				Leaderboards.Post(LeaderboardsType.Global, 10, success => posted = success);
				// The result is checked with no wait, so the failed post answers at once.
				Assert.False(posted);
				Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Leaderboards.Post(LeaderboardsType.Global, 20, success => posted = success);
				commands.Execute("wait 1");
				Assert.True(posted);

				Root.Player.Progress.Points = 300;
				commands.Execute("wait 2");
				// A changed save goes to the server as a save_progress request.
				Assert.Contains("save_progress", methods);
				commands.Execute("quit");

				File.Delete(Path.Combine(data, "PlayerPrefs.json"));
				commands = StartNewProcess(data, methods);
				commands.Execute("wait 8");
				// With the local prefs deleted, the server's copy brings back 300 points.
				Assert.Equal(300, (int)Root.Player.Progress.Points);
				commands.Execute("quit");
			}
			finally
			{
				// Puts back reachability, the Config asset's platform and the sign-in state, which
				// later tests share.
				Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Resources.Load<Config>("Config").SelectedPlatform = Config.Platform.Android;
				ForgetSignIn();
			}
		}

		[Fact]
		public void WithTheServerDownAGameRoomBuildStillAnswersAPost()
		{
			try
			{
				// The device comes on line while the game's server fails every request.
				Engine.InternetReachability = NetworkReachability.NotReachable;
				var commands = StartNewProcess(Play.NewDataFolder(), new List<string>());
				// From here every request to Server.Host throws, so signing in fails even after
				// the device comes online.
				WWW.RegisterHandler(Server.Host, (url, body) => throw new System.Net.WebException("Service Unavailable"));
				Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				commands.Execute("wait 8");
				Assert.Equal(Remote.AuthState.Unauthenticated, Remote.Auth);

				bool? posted = null;
				Leaderboards.Post(LeaderboardsType.Classic, 10, success => posted = success);
				// Checked with no wait: the post answers false at once while the server session is
				// missing.
				Assert.False(posted);
				commands.Execute("quit");
			}
			finally
			{
				Engine.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Resources.Load<Config>("Config").SelectedPlatform = Config.Platform.Android;
				ForgetSignIn();
			}
		}

		/// <summary>
		/// What a new process starts without: the Facebook sign-in and the server session.
		/// </summary>
		private static void ForgetSignIn()
		{
			// FB.IsLoggedIn is set through reflection, together with the server session and
			// platform flags.
			typeof(FB).GetProperty("IsLoggedIn").SetValue(null, false);
			Remote.Auth = Remote.AuthState.NeverTried;
			SocialPlatform.Initialized = false;
		}

		private static Host.Commands StartNewProcess(string data, List<string> methods)
		{
			ForgetSignIn();
			var commands = Play.Start(data, "GameRoomFree");
			WWW.RegisterHandler(Server.Host, (url, body) =>
			{
				// The request body is parsed as UTF-8 JSON and its method field logged before the
				// fake server answers.
				methods.Add((string)JObject.Parse(Encoding.UTF8.GetString(body))["method"]);
				return Server.Handle(url, body);
			});
			return commands;
		}
	}
}
