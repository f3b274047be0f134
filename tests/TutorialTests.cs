/*
 * Checks the tutorial steps: each shows on its own trigger (closing the start window, entering a
 * level, returning to the menu), in order, and steps once passed are kept in the save and never
 * shown again. Shown finds the step view and maps its text back to a LocalizationItem; Swap makes
 * one move on the board to end the in-level step. A second ToMenu on the same data folder checks
 * what a restart remembers.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ValviNia.Counters.Views;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Host;
using ValviNia.Languages;
using ValviNia.Model;
using ValviNia.Rooms;
using ValviNia.Tutorials;
using Xunit;
using Object = UnityEngine.Object;

namespace ValviNia.Tests
{
	public class TutorialTests
	{
		[Fact]
		public void StepsShowInOrderOnTheirTriggersAndStayPassedAfterARestart()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			// No step is shown while the start window is still open.
			Assert.DoesNotContain("TutorialStepView", commands.Look());
			// The view fades its text in on each show, as the scene's view does its graphics.
			var stepView = Resources.FindObjectsOfTypeAll<TutorialStepView>()[0];
			var text = stepView.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
			typeof(TutorialStepView).GetField("_graphicsToFade", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(stepView, new UnityEngine.UI.Graphic[] { text });
			commands.Execute("click Close");
			commands.Execute("wait 1");
			Assert.Equal(LocalizationItem.TutorialFirstStep, Shown(commands));

			commands.Execute("click _button");
			commands.Execute("wait 1");
			Assert.Equal(LocalizationItem.TutorialSecondStep, Shown(commands));
			var view = Object.FindObjectOfType<TutorialStepView>().transform;
			// The step view takes the highlighted PlayClassic button as its child.
			Assert.Equal(view, GameObject.Find("PlayClassic").transform.parent);

			commands.Execute("click PlayClassic");
			commands.Execute("wait 5");
			Assert.Equal(RoomId.Game, RoomManager.Current.Id);
			Assert.Contains("FaqWindow", commands.Look());
			commands.Execute("click Close");
			commands.Execute("wait 2");
			// The first level opens the FaqWindow, and closing it brings the fourth step.
			Assert.Equal(LocalizationItem.TutorialForthStep, Shown(commands));

			Swap(commands);
			// One move ends the fourth step.
			Assert.Null(Shown(commands));
			Play.LeaveLevel(commands, 4);
			Assert.Equal(RoomId.Menu, RoomManager.Current.Id);
			// Back in the menu no step shows until the start window is closed.
			Assert.Null(Shown(commands));
			commands.Execute("click Close");
			commands.Execute("wait 2");
			Assert.Equal(LocalizationItem.TutorialFifthStep, Shown(commands));
			Assert.Equal(1f, text.color.a);
			Assert.Equal(view, Object.FindObjectOfType<ProgressCounterView>().transform.parent);

			commands.Execute("click _button");
			commands.Execute("wait 2");
			Assert.Null(Shown(commands));
			// After the last step the progress counter goes back under the Canvas, and five steps
			// are stored as passed.
			Assert.Equal("Canvas", Object.FindObjectOfType<ProgressCounterView>().transform.parent.name);
			Assert.Equal(5, Root.Player.Tutorials.StepsPassed.Count);
			commands.Execute("quit");

			commands = Play.ToMenu(data);
			commands.Execute("click Close");
			commands.Execute("wait 2");
			// A restart on the same folder shows no steps, and the first level no longer opens the
			// FaqWindow.
			Assert.Null(Shown(commands));
			commands.Execute("click PlayClassic");
			commands.Execute("wait 5");
			Assert.Null(Shown(commands));
			Assert.DoesNotContain("FaqWindow", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void AStepPassedInAnEarlierSessionLetsTheNextShowOnAppLoadAndOnGameStart()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			commands.Execute("click Close");
			commands.Execute("wait 1");
			commands.Execute("click _button");
			// Quitting right after the first step keeps it passed in the save.
			commands.Execute("quit");

			commands = Play.ToMenu(data);
			Assert.Null(Shown(commands));
			commands.Execute("click Close");
			commands.Execute("wait 1");
			// On load nothing shows before the start window closes, and then the second step
			// follows.
			Assert.Equal(LocalizationItem.TutorialSecondStep, Shown(commands));
			commands.Execute("click PlayClassic");
			commands.Execute("wait 5");
			commands.Execute("click Close");
			commands.Execute("wait 1");
			commands.Execute("quit");

			commands = Play.ToMenu(data);
			commands.Execute("click Close");
			commands.Execute("click PlayClassic");
			commands.Execute("wait 5");
			Assert.DoesNotContain("FaqWindow", commands.Look());
			// The FaqWindow closed in the second session stays passed, so this level start skips
			// it and shows the fourth step.
			Assert.Equal(LocalizationItem.TutorialForthStep, Shown(commands));
			commands.Execute("quit");
		}

		/// <summary>
		/// The step whose text the tutorial view shows, or null while it is hidden.
		/// </summary>
		private static LocalizationItem? Shown(Commands commands)
		{
			var view = Object.FindObjectOfType<TutorialStepView>();
			// FindObjectOfType returns only active objects, so a hidden view gives null.
			if (view == null)
			{
				return null;
			}
			var text = view.GetComponentInChildren<TMPro.TextMeshProUGUI>().text;
			// The text is compared with every item's text in the current language; First throws if
			// none matches.
			return Enum.GetValues(typeof(LocalizationItem)).Cast<LocalizationItem>().First(i => Localization.GetText(i) == text);
		}

		/// <summary>
		/// Swaps a tile with the tile above it.
		/// </summary>
		private static void Swap(Commands commands)
		{
			// Takes the positions of the tile items only and picks the first one with a tile at J
			// + 1; First throws when no such pair exists.
			var tiles = Object.FindObjectsOfType<ItemView>().Where(v => v.Item is Tile).Select(v => v.Position).ToList();
			var from = tiles.First(p => tiles.Contains(new Coords(p.I, p.J + 1)));
			commands.Execute($"swap {from.I} {from.J} {from.I} {from.J + 1}");
			commands.Execute("wait 3");
		}
	}
}
