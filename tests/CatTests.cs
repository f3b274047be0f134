/*
 * Tests the cat room through Host.Commands: mess items that grow with the days missed, clearing
 * them with paws, the cat's requests and the daily count of paw rises. ToCat writes the wanted
 * save in a first run and starts again on the same folder, so the room is entered with that state
 * loaded; CatAnimations and ShopPage read the played Spine animations and the open shop page
 * straight from the scene objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Spine.Unity;
using ValviNia.MetaCat;
using ValviNia.Model;
using ValviNia.Rooms;
using ValviNia.UI.Windows.Shop;
using Xunit;

namespace ValviNia.Tests
{
	public class CatTests
	{
		/// <summary>
		/// A first run writes the save (mess seen days ago, the mess already there, the paws), then the
		/// game starts again and the menu's Cat button enters the room.
		/// </summary>
		private static Host.Commands ToCat(int daysMissed, int paws, params MessId[] mess)
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			Root.Player.Cat.LastMessCheck = DateTime.Today.AddDays(-daysMissed);
			Root.Player.Cat.MessUsed.AddRange(mess.Select(m => (int)m));
			Root.Player.Currency.Paws = paws;
			commands.Execute("quit");

			commands = Play.ToMenu(data);
			commands.Execute("click Cat");
			commands.Execute("wait 8");
			Assert.Equal(RoomId.Cat, RoomManager.Current.Id);
			return commands;
		}

		private static List<string> CatAnimations()
		{
			var played = new List<string>();
			// The list fills as each animation completes, so callers read it after waiting.
			UnityEngine.Object.FindObjectOfType<CatView>().GetComponent<SkeletonAnimation>().AnimationState.Complete += e => played.Add(e.Animation.Name);
			return played;
		}

		/// <summary>
		/// The page the open shop shows.
		/// </summary>
		private static ShopPageName ShopPage()
		{
			var shop = UnityEngine.Object.FindObjectOfType<ShopWindow>();
			// _currentPage is private, so it is read by reflection and unboxed as int before the
			// cast to ShopPageName.
			return (ShopPageName)(int)typeof(ShopWindow).GetField("_currentPage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shop);
		}

		[Fact]
		public void DaysMissedAddThatManyMessItemsInOrderAndWithMessTheCatLeavesAtOnce()
		{
			var commands = ToCat(3, 0);
			Assert.Equal(new[] { 0, 1, 2 }, Root.Player.Cat.MessUsed);
			var screen = commands.Look();
			Assert.Contains("BallsMess", screen);
			Assert.DoesNotContain("FlowersMess", screen);
			// At two paws an item, as the clearing test shows, three items cost 6.
			Assert.Contains("_price \"6\"", screen);
			Assert.Equal(DateTime.Today, Root.Player.Cat.LastMessCheck);

			// With mess in the room the exit is immediate: 0.1 seconds later the menu is current.
			commands.Execute("click MenuRoomButton");
			commands.Execute("wait 0.1");
			Assert.Equal(RoomId.Menu, RoomManager.Current.Id);
			commands.Execute("quit");

			// Mess already there is skipped, and no more than the seven items grow.
			commands = ToCat(2, 0, MessId.Bed, MessId.Flowers);
			// Two days add two items, skipping Bed and Flowers, which are already there.
			Assert.Equal(new[] { MessId.Bed, MessId.Flowers, MessId.Bowl, MessId.Ball }, Root.Player.Cat.MessUsed.Cast<MessId>());
			commands.Execute("quit");
			commands = ToCat(30, 0);
			Assert.Equal(7, Root.Player.Cat.MessUsed.Count);
			commands.Execute("quit");
		}

		[Fact]
		public void ClearingTakesTwoPawsAnItemOrOpensThePawsPage()
		{
			var commands = ToCat(2, 3);
			commands.Execute("click MessClearButton");
			commands.Execute("wait 1");
			// Two items at two paws each cost 4, more than the 3 held, so the paws page opens and
			// nothing is spent.
			Assert.Equal(ShopPageName.Paws, ShopPage());
			Assert.Equal(3, (int)Root.Player.Currency.Paws);
			Assert.Equal(2, Root.Player.Cat.MessUsed.Count);
			commands.Execute("click Close");
			commands.Execute("wait 1");

			Root.Player.Currency.Paws = 5;
			commands.Execute("click MessClearButton");
			// 5 - 2 × 2 = 1 paw left, all mess gone and the clear button removed.
			Assert.Equal(1, (int)Root.Player.Currency.Paws);
			Assert.Empty(Root.Player.Cat.MessUsed);
			Assert.DoesNotContain("MessClearButton", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void WithNoMessTheCatWakesAsksAndARequestIsPaidOrOpensThePawsPage()
		{
			var commands = ToCat(0, 0);
			var cat = CatAnimations();
			Assert.DoesNotContain("MessClearButton", commands.Look());
			commands.Execute("wait 8");
			// The request shows as its name with a one-digit price on the next line.
			var request = Regex.Match(commands.Look(), "\n(Bowl|Balls|Laser)\n  _price \"(\\d)\"");
			Assert.True(request.Success);
			var name = request.Groups[1].Value;
			var price = int.Parse(request.Groups[2].Value);
			Assert.Equal(name == "Bowl" ? 1 : name == "Balls" ? 2 : 3, price);

			// With 0 paws the request opens the paws page instead of being paid.
			commands.Execute("click " + name);
			commands.Execute("wait 1");
			Assert.Equal(ShopPageName.Paws, ShopPage());
			Assert.Equal(0, (int)Root.Player.Currency.Paws);
			commands.Execute("click Close");
			commands.Execute("wait 1");

			Root.Player.Currency.Paws = 5;
			commands.Execute("click " + name);
			Assert.Equal(5 - price, (int)Root.Player.Currency.Paws);
			Assert.DoesNotContain("\n" + name + "\n", commands.Look());
			commands.Execute("wait 1.5");
			// Bowl plays food_play; Balls and Laser play balls_play and laser_play.
			var play = (name == "Bowl" ? "food" : name.ToLower()) + "_play";
			Assert.Equal(play, cat.First(a => !a.EndsWith("_ask")));

			commands.Execute("click MenuRoomButton");
			// Without mess the exit waits: still in the cat room at 0.5 seconds, in the menu a
			// second later, after the cat's sleep_start.
			commands.Execute("wait 0.5");
			Assert.Equal(RoomId.Cat, RoomManager.Current.Id);
			commands.Execute("wait 1");
			Assert.Equal(RoomId.Menu, RoomManager.Current.Id);
			Assert.Contains("sleep_start", cat);
			commands.Execute("quit");
		}

		[Fact]
		public void PawsCollectedTodayCountEachRiseAndRestartOnANewDay()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			// From 9, the rises to 4 and to 6 add one each whatever their size, 9 + 2 = 11; the
			// drop to 1 adds none.
			Root.Player.Currency.PawsClaimedToday = 9;
			Root.Player.Currency.Paws = 4;
			Root.Player.Currency.Paws = 6;
			Root.Player.Currency.Paws = 1;
			Assert.Equal(11, (int)Root.Player.Currency.PawsClaimedToday);
			// Dating the last check yesterday makes the next start a new day, which resets the
			// count.
			Root.Player.Currency.LastCheck = DateTime.Today.AddDays(-1);
			commands.Execute("quit");

			commands = Play.ToMenu(data);
			Assert.Equal(0, (int)Root.Player.Currency.PawsClaimedToday);
			Root.Player.Currency.Paws = 3;
			Assert.Equal(1, (int)Root.Player.Currency.PawsClaimedToday);
			commands.Execute("quit");
		}
	}
}
