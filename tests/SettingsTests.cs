/*
 * Checks the settings drawer in the menu: the panel's position against its anchor objects, the
 * mask that closes it, the language button that rewrites shown texts at once and is kept per data
 * folder, and the sound and music buttons. Sounds are observed through the private list of tracks
 * in Sounds, and music through the one AudioSource that is playing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ValviNia.SoundFX;
using ValviNia.UI.Windows.Settings;
using Xunit;

namespace ValviNia.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void TheDrawerPullsOpenWithTheMaskAndAMaskClickClosesIt()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			commands.Execute("wait 1");
			// The drawer already exists in the menu before it is opened, so its panel can be
			// compared against its anchors in both states.
			var drawer = UnityEngine.Object.FindObjectOfType<SettingsWindow>();
			var panel = drawer.transform.Find("Panel");

			commands.Execute("click SettingsButton");
			commands.Execute("wait 1");
			Assert.True(drawer.Opened);
			// Open, the panel sits at the height of AnchorBottom; after the mask click it returns
			// to AnchorMiddle while the drawer stays not Hidden.
			Assert.Equal(drawer.transform.Find("AnchorBottom").position.y, panel.position.y);
			Assert.Contains("WindowMask", commands.Look());

			commands.Execute("click WindowMask");
			commands.Execute("wait 1");
			Assert.False(drawer.Opened);
			Assert.False(drawer.Hidden);
			Assert.Equal(drawer.transform.Find("AnchorMiddle").position.y, panel.position.y);
			Assert.DoesNotContain("WindowMask", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void TheLanguageButtonChangesTheShownTextsAtOnceAndTheLanguageIsKept()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			commands.Execute("click Close");
			commands.Execute("click SettingsButton");
			commands.Execute("wait 1");
			Assert.Contains("Text \"Play\"", commands.Look());

			commands.Execute("click LangButton");
			// The screen is read right after the click with no wait, which proves the texts change
			// at once, including a locked button's label and the version line.
			var screen = commands.Look();
			Assert.Contains("Text \"プレイ\"", screen);
			Assert.Contains("Text \"レベル8で解放\"", screen);
			Assert.Contains("バージョン: 1.0-1", screen);

			commands.Execute("click LangButton");
			Assert.Contains("Text \"Играть\"", commands.Look());
			commands.Execute("quit");

			// The second session on the same folder still shows the language picked last.
			commands = Play.ToMenu(data);
			Assert.Contains("Text \"Играть\"", commands.Look());
			commands.Execute("quit");

			// A game-room build shows English whatever language was kept.
			commands = Play.ToMenu(data, "GameRoomFree");
			Assert.Contains("Text \"Play\"", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void NoSoundPlaysWhileSoundIsOffAndTheMusicLoopsAtTheMusicVolume()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			commands.Execute("wait 1");
			// The private static list of tracks Sounds is playing is read through reflection, so
			// the test can see which effects were started.
			var playing = (List<Track.Name>)typeof(Sounds).GetField("_currentlyPlaying", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			// Single fails unless exactly one source is playing, which makes that source the
			// music.
			var music = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying);
			Assert.True(music.loop);
			Assert.Equal(1f, music.volume);

			commands.Execute("click SettingsButton");
			Assert.Contains(Track.Name.SettingsOpen, playing);
			commands.Execute("click SoundButton");
			// Music switched off while a priority sound ducks it stays silent after the duck.
			Music.Mute(2);
			commands.Execute("click MusicButton");
			commands.Execute("wait 3");
			// Music turned off keeps playing at volume 0 instead of stopping, so turning it back
			// on returns volume 1 without restarting the loop.
			Assert.Equal(0f, music.volume);
			Assert.True(music.isPlaying);
			commands.Execute("click SettingsButton");
			// With sound off, closing the drawer starts no SettingsClose track.
			Assert.DoesNotContain(Track.Name.SettingsClose, playing);

			commands.Execute("click SoundButton");
			commands.Execute("click MusicButton");
			commands.Execute("wait 1");
			Assert.Equal(1f, music.volume);
			commands.Execute("click SettingsButton");
			Assert.Contains(Track.Name.SettingsOpen, playing);
			commands.Execute("quit");
		}
	}
}
