/*
 * Checks the boot from splash and preloader to the menu, that the loading indicator stops its
 * gradient sweep once hidden, and that Escape in the menu asks before quitting.
 */
using System.Reflection;
using ValviNia.Rooms;
using ValviNia.UI;
using UnityEngine;
using Xunit;

namespace ValviNia.Tests
{
	public class StartTests
	{
		[Fact]
		public void BootGoesThroughTheSplashAndThePreloaderToTheMenu()
		{
			var commands = Play.Start();
			// Right after the start no room is current; eight seconds reach the menu.
			Assert.Null(RoomManager.Current);
			commands.Execute("wait 8");
			Assert.Equal(RoomId.Menu, RoomManager.Current.Id);
			var screen = commands.Look();
			Assert.Contains("PlayClassic [button]", screen);
			Assert.DoesNotContain("Preloader", screen);
			// The loading indicator, shown for a second as a slower room load would, stops its gradient sweep when hidden.
			var indicator = Resources.FindObjectsOfTypeAll<LoadingIndicator>()[0];
			indicator.gameObject.SetActive(true);
			commands.Execute("wait 1");
			indicator.gameObject.SetActive(false);
			// The indicator's private material is read through reflection, and its offset must not
			// move during three hidden seconds.
			var flare = (Material)typeof(LoadingIndicator).GetField("_material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(indicator);
			var offset = flare.GetTextureOffset("_GradientTex").x;
			commands.Execute("wait 3");
			Assert.Equal(offset, flare.GetTextureOffset("_GradientTex").x);
			commands.Execute("quit");
		}

		[Fact]
		public void LeavingTheMenuAsksAndQuitsOnlyOnAccept()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			commands.Execute("key Escape");
			commands.Execute("wait 1");
			Assert.Contains("InfoWindow", commands.Look());
			commands.Execute("click Cancel");
			commands.Execute("wait 1");
			// Cancel leaves the game running; only Accept sets Quit, which is why the test ends
			// without a quit command.
			Assert.False(commands.Quit);

			commands.Execute("key Escape");
			commands.Execute("wait 1");
			commands.Execute("click Accept");
			commands.Execute("wait 1");
			Assert.True(commands.Quit);
		}
	}
}
