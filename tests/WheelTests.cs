/*
 * Checks the wheel room: a spin takes a spin or 100 coins, grants the drawn reward at once, turns
 * the arrow to its sector and plays a win or lose granny animation. Random.InitState fixes the
 * draw, and the seeds below give known sectors. ToWheel unlocks the wheel straight in the save and
 * enters the room; GrannyAnimations records the animations the granny finishes.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using ValviNia.Ambient;
using ValviNia.Configurations;
using ValviNia.Model;
using ValviNia.Rooms;
using Xunit;

namespace ValviNia.Tests
{
	public class WheelTests
	{
		// The first draw of these seeds: TurnerX2 (.01), Empty1 (.52), Life or Coins on GameRoomPaid (.77).
		private const int TurnerX2 = 35, Empty1 = 13, Life = 2;

		/// <summary>
		/// Boots to the menu, unlocks the wheel in the save (as the level 15 reward does) and enters the
		/// Wheel room.
		/// </summary>
		private static Host.Commands ToWheel(string platform = null)
		{
			// The button is checked off before the unlock and on after a one-second wait, so the
			// menu shows the change by itself.
			var commands = Play.ToMenu(null, platform);
			commands.Execute("click Close");
			Assert.Contains("Wheel [button, off]", commands.Look());
			Root.Player.Wheel.Locked = false;
			commands.Execute("wait 1");
			Assert.Contains("Wheel [button]", commands.Look());
			commands.Execute("click Wheel");
			commands.Execute("wait 3");
			Assert.Equal(RoomId.Wheel, RoomManager.Current.Id);
			return commands;
		}

		private static List<string> GrannyAnimations()
		{
			var played = new List<string>();
			// The list fills as the granny's Spine animations complete, so it must be taken before
			// the spin.
			Object.FindObjectOfType<WheelGranny>().GetComponent<SkeletonAnimation>().AnimationState.Complete += e => played.Add(e.Animation.Name);
			return played;
		}

		/// <summary>
		/// The arrow's angle: sector n of the wheel is at n * 45 degrees.
		/// </summary>
		private static float Arrow()
		{
			return GameObject.Find("Arrow").transform.localRotation.eulerAngles.z;
		}

		[Fact]
		public void ASpinWithSpinsLeftTakesOneGrantsTheDrawnRewardAndCancelLeavesAfterTheGranny()
		{
			var commands = ToWheel();
			Root.Player.Wheel.Spins = 2;
			var turners = Resource.Get(Resource.Type.Turner);
			var granny = GrannyAnimations();
			// The reward is given on the click itself: two spins become one and the Turner count
			// rises by two.
			Random.InitState(TurnerX2);
			commands.Execute("click RollButton");
			Assert.Equal(1, Root.Player.Wheel.Spins);
			Assert.Equal(turners + 2, Resource.Get(Resource.Type.Turner));

			// The granny rolls on past a loop of her roll, and the buttons stay hidden until the result.
			commands.Execute("wait 2");
			// Two seconds in, the Cancel button is still at scale 0, so it stays hidden until the
			// result.
			Assert.Equal(0, GameObject.Find("CancelButton").transform.localScale.x, 2);
			commands.Execute("wait 2");
			// 90 degrees is sector 2 by the 45-degree rule.
			Assert.Equal(90, Arrow(), 1);
			Assert.Contains("RouletteWin", granny);
			var screen = commands.Look();
			Assert.Contains("You got a reward!", screen);
			Assert.Contains("Amount \"2\"", screen);
			// The price reads 0 while a spin is still left.
			Assert.Contains("_priceText \"0\"", screen);

			commands.Execute("click CancelButton");
			commands.Execute("wait 0.2");
			// Leaving waits for the granny: the room is still the wheel after 0.2 seconds and the
			// menu two seconds later.
			Assert.Equal(RoomId.Wheel, RoomManager.Current.Id);
			commands.Execute("wait 2");
			Assert.Equal(RoomId.Menu, RoomManager.Current.Id);
			Assert.DoesNotContain("RollButton", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void WithNoSpinsASpinIsBoughtForAHundredCoinsOrTheShopOpens()
		{
			var commands = ToWheel();
			Root.Player.Wheel.Spins = 0;
			Root.Player.Currency.Coins = 150;
			var granny = GrannyAnimations();
			Random.InitState(Empty1);
			commands.Execute("click RollButton");
			// With no spins the spin costs 100 of the 150 coins, leaving 50, and no spin is added.
			Assert.Equal(50, (int)Root.Player.Currency.Coins);
			Assert.Equal(0, Root.Player.Wheel.Spins);
			commands.Execute("wait 4");
			// 315 degrees is sector 7, a losing sector.
			Assert.Equal(315, Arrow(), 1);
			Assert.Contains("RouletteLose", granny);
			Assert.Contains("_priceText \"100\"", commands.Look());

			commands.Execute("click RollButton");
			commands.Execute("wait 1");
			// 50 coins are too few for a second spin, so the shop opens and no coins are taken.
			Assert.Equal(50, (int)Root.Player.Currency.Coins);
			Assert.Contains("ShopWindow", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void OnGameRoomPaidTheLifeSectorGivesAHundredAndFiftyCoins()
		{
			var commands = ToWheel("GameRoomPaid");
			Root.Player.Wheel.Spins = 1;
			var coins = (int)Root.Player.Currency.Coins;
			var lives = Resource.Get(Resource.Type.Lives);
			Random.InitState(Life);
			commands.Execute("click RollButton");
			// On this platform the Life sector adds 150 coins and leaves the lives as they were.
			Assert.Equal(coins + 150, (int)Root.Player.Currency.Coins);
			Assert.Equal(lives, Resource.Get(Resource.Type.Lives));
			commands.Execute("quit");
			// Puts the Config asset's platform back to Android for the tests that follow.
			Resources.Load<Config>("Config").SelectedPlatform = Config.Platform.Android;
		}
	}
}
