/*
 * Drives the running game through a Host.Commands script of click, wait, look and quit steps to
 * check how windows stack, how queued popups take turns and when the rate prompt appears. ToMenu
 * starts each test at the menu, and Printed captures what one command writes to the console, which
 * is how the tests see which link a click opens. Every test ends with "quit".
 */
using System;
using System.IO;
using UnityEngine;
using ValviNia.Model;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Rate;
using ValviNia.UI.Windows.Settings;
using Xunit;
using Zenject;

namespace ValviNia.Tests
{
	public class WindowsTests
	{
		/// <summary>
		/// Clicks Close and waits one second after Play.ToMenu, so each test begins with no window
		/// open over the menu.
		/// </summary>
		static Host.Commands ToMenu()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			commands.Execute("wait 1");
			return commands;
		}

		static string Printed(Host.Commands commands, string command)
		{
			// Console.Out is swapped for a StringWriter only while the one command runs, then the
			// saved writer is put back.
			var console = Console.Out;
			var printed = new StringWriter();
			Console.SetOut(printed);
			commands.Execute(command);
			Console.SetOut(console);
			return printed.ToString();
		}

		[Fact]
		public void AWindowOpensOverTheOneBelowAndClosingRestoresItTheMaskAndTheOpenDrawer()
		{
			var commands = ToMenu();
			// Taken before Settings opens, so the same drawer can be seen going Hidden under FAQ
			// and Opened again once no window is left.
			var drawer = UnityEngine.Object.FindObjectOfType<SettingsWindow>();
			commands.Execute("click SettingsButton");
			commands.Execute("wait 1");
			commands.Execute("click FaqButton");
			commands.Execute("wait 1");
			Assert.True(drawer.Hidden);

			bool? accepted = null;
			// Opened from code over FaqWindow; the OnClose callback gets true from Accept.
			WindowsManager.Open<InfoWindow>(new InfoWindow.Parameters("Sure?")).OnClose(accept => accepted = accept);
			commands.Execute("wait 1");
			var screen = commands.Look();
			Assert.DoesNotContain("FaqWindow", screen);
			Assert.Contains("Message \"Sure?\"", screen);
			Assert.DoesNotContain("Cancel", screen);
			Assert.DoesNotContain("HeaderBar", screen);

			commands.Execute("click Accept");
			commands.Execute("wait 1");
			Assert.True(accepted);
			screen = commands.Look();
			Assert.DoesNotContain("InfoWindow", screen);
			Assert.Contains("FaqWindow", screen);
			// The mask remains because FaqWindow is still open below.
			Assert.Contains("WindowMask", screen);
			Assert.True(drawer.Hidden);

			commands.Execute("click Close");
			commands.Execute("wait 1");
			Assert.False(WindowsManager.AnyOpened);
			Assert.DoesNotContain("FaqWindow", commands.Look());
			Assert.True(drawer.Opened);
			commands.Execute("quit");
		}

		[Fact]
		public void QueuedPopupsShowOneAtATimeInTheirOrder()
		{
			var commands = ToMenu();
			// Both popups come from the Zenject project container; in these assertions an
			// anchoredPosition.y of 0 means on screen.
			var popup = ProjectContext.Instance.Container.Resolve<Popup>();
			var reward = ProjectContext.Instance.Container.Resolve<RewardPopup>();
			popup.SetText("first").Show();
			Resource.ShowView(Resource.Type.Coins, 5);
			popup.SetText("second").Show();
			// A second Show of the same entry queues nothing more.
			popup.Show();

			// Timeline: "first" shows by 0.5 s, the coin reward replaces it by 2 s, "second" shows
			// by 4 s.
			commands.Execute("wait 0.5");
			Assert.Equal(0, ((RectTransform)popup.transform).anchoredPosition.y);
			Assert.Contains("Message \"first\"", commands.Look());
			Assert.NotEqual(0, ((RectTransform)reward.transform).anchoredPosition.y);

			commands.Execute("wait 1.5");
			Assert.NotEqual(0, ((RectTransform)popup.transform).anchoredPosition.y);
			Assert.Equal(0, ((RectTransform)reward.transform).anchoredPosition.y);
			Assert.Contains("Amount \"5\"", commands.Look());

			commands.Execute("wait 2");
			Assert.Equal(0, ((RectTransform)popup.transform).anchoredPosition.y);
			Assert.Contains("Message \"second\"", commands.Look());

			commands.Execute("wait 2");
			// With the queue empty, a new entry shows within half a second.
			popup.SetText("third").Show();
			commands.Execute("wait 0.5");
			Assert.Contains("Message \"third\"", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void TheRatePromptShowsOnceFromLevelFiveAndFiveStarsOpenTheMarketFewerAMail()
		{
			var commands = ToMenu();
			var calls = 0;
			// Below level 5 the callback runs at once and no RateWindow is created.
			RateWindow.Helper.ShowWindow(() => calls++);
			Assert.Equal(1, calls);
			Assert.Null(UnityEngine.Object.FindObjectOfType<RateWindow>());

			Root.Player.Progress.Level = 5;
			RateWindow.Helper.ShowWindow(() => calls++);
			commands.Execute("wait 1");
			// Accept stays off until a star is picked.
			Assert.Contains("Accept [button, off]", commands.Look());
			commands.Execute("click Star5");
			Assert.Contains("market://details", Printed(commands, "click Accept"));
			commands.Execute("wait 1");
			Assert.Equal(2, calls);
			Assert.True(Root.Player.RateShown);

			// Once RateShown is set, the callback runs at once with no window.
			RateWindow.Helper.ShowWindow(() => calls++);
			Assert.Equal(3, calls);
			Assert.Null(UnityEngine.Object.FindObjectOfType<RateWindow>());

			// Clearing the flag allows the prompt again; four stars lead to a mailto link.
			Root.Player.RateShown = false;
			RateWindow.Helper.ShowWindow();
			commands.Execute("wait 1");
			commands.Execute("click Star4");
			Assert.Contains("mailto:", Printed(commands, "click Accept"));
			commands.Execute("quit");
		}
	}
}
