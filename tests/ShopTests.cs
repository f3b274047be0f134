/*
 * Checks the shop: coin purchases and their price, locked boosters that are not sold, the popup
 * and page turn when coins run short, store purchases that count only once paid, and paging by
 * buttons and drags. Page reads the x position of Content, and the asserted values show pages 640
 * units apart, page n at -640 times n. A build without the Lives page shifts which page is last.
 */
using UnityEngine;
using ValviNia.IAPs;
using ValviNia.Model;
using ValviNia.UI.Windows.Shop;
using Xunit;
using Zenject;

namespace ValviNia.Tests
{
	public class ShopTests
	{
		/// <summary>
		/// Boots with a fresh data folder on the given platform, closes the start window and waits
		/// one second, so every test starts in the menu.
		/// </summary>
		static Host.Commands ToMenu(string platform = null)
		{
			var commands = Play.ToMenu(null, platform);
			commands.Execute("click Close");
			commands.Execute("wait 1");
			return commands;
		}

		static float Page()
		{
			return GameObject.Find("Content").transform.localPosition.x;
		}

		[Fact]
		public void ACoinPurchaseTakesThePriceAndGivesTheItemButALockedBoosterIsNotSold()
		{
			var commands = ToMenu();
			Root.Player.Currency.Coins = 600;
			commands.Execute("click Lives");
			commands.Execute("wait 1");
			commands.Execute("click BuyLife5");
			commands.Execute("wait 1");
			// 600 coins minus 100 left means the five lives cost 500, and the five lives the game
			// starts with become ten.
			Assert.Equal(100, (int)Root.Player.Currency.Coins);
			Assert.Equal(10, Root.Player.Lives.Amount);
			Assert.Contains("Amount \"100\"", commands.Look());

			Root.Player.Currency.Coins = 600;
			// The Pin is still locked here (it unlocks at level 4), so no coins are taken and no
			// pin is given; SoftBuyCount stays 1 from the lives purchase.
			commands.Execute("click BuyPin");
			commands.Execute("wait 1");
			Assert.Equal(600, (int)Root.Player.Currency.Coins);
			Assert.Equal(0, Resource.Get(Resource.Type.Pin));
			Assert.Equal(1, Root.Player.Purchases.SoftBuyCount);
			commands.Execute("quit");
		}

		[Fact]
		public void TooFewCoinsShowsAPopupAndTurnsTheShopToTheCoinsPage()
		{
			var commands = ToMenu();
			commands.Execute("click Lives");
			commands.Execute("wait 1");
			commands.Execute("click BuyLife10");
			commands.Execute("wait 1");
			Assert.Contains("Message \"Not enough coins\"", commands.Look());
			// With no coins the shop moves to -640, the second page, and Reason keeps the purchase
			// that sent it there.
			Assert.Equal(-640, Page());
			Assert.Equal(PurchaseId.Life10, ShopWindow.Reason);
			Assert.Equal(5, Root.Player.Lives.Amount);
			commands.Execute("quit");
		}

		[Fact]
		public void AnUnpaidStorePurchaseGivesNothingAndAPaidOneGivesItsGoods()
		{
			var commands = ToMenu();
			commands.Execute("click Coins");
			commands.Execute("wait 1");
			commands.Execute("click BuyCoins1000");
			commands.Execute("wait 1");
			// Clicking a store item and never paying gives no coins, counts no transaction and
			// leaves the blocker hidden.
			Assert.Equal(0, (int)Root.Player.Currency.Coins);
			Assert.Equal(0, Root.Player.Purchases.TransactionsCount);
			Assert.False(ProjectContext.Instance.transform.Find("Blocker").gameObject.activeSelf);

			// The store service is taken from the project container and cast to
			// AppStore.StoreService, so the test can complete payments itself.
			var store = (AppStore.StoreService)ProjectContext.Instance.Container.Resolve<IIAPService>();
			store.Pay(PurchaseId.Coins400);
			store.Pay(PurchaseId.Paws2);
			commands.Execute("wait 1");
			Assert.Equal(400, (int)Root.Player.Currency.Coins);
			Assert.Equal(30, (int)Root.Player.Currency.Paws);
			var screen = commands.Look();
			// After a paid purchase the StartPack offer is gone and the CommonPack is shown.
			Assert.DoesNotContain("StartPack", screen);
			Assert.Contains("CommonPack", screen);
			commands.Execute("quit");
		}

		[Fact]
		public void EachButtonOpensItsPageAndDragsSnapToTheNearestPageAndPagingStopsAtTheEnds()
		{
			var commands = ToMenu();
			commands.Execute("click Shop");
			commands.Execute("wait 1");
			Assert.Equal(-640, Page());
			var shop = GameObject.Find("ShopWindow(Clone)");
			// A 400-unit drag to the left goes to the next page, while a 15-unit drag back is too
			// short and snaps to the same page.
			Engine.Drag(shop, new Vector2(-400, 0));
			commands.Execute("wait 1");
			Assert.Equal(-1280, Page());
			Engine.Drag(shop, new Vector2(15, 0));
			commands.Execute("wait 1");
			Assert.Equal(-1280, Page());
			commands.Execute("click Next");
			commands.Execute("wait 1");
			commands.Execute("click Next");
			commands.Execute("wait 1");
			// Two Next clicks from -1280 stop at -1920, the last page.
			Assert.Equal(-1920, Page());
			commands.Execute("click Close");
			commands.Execute("wait 1");
			commands.Execute("click Paws");
			commands.Execute("wait 1");
			Assert.Equal(-1280, Page());
			commands.Execute("click Close");
			commands.Execute("wait 1");
			commands.Execute("click Lives");
			commands.Execute("wait 1");
			Assert.Equal(-1920, Page());
			commands.Execute("quit");

			// Without the Lives page the other pages keep their places.
			commands = ToMenu("GameRoomPaid");
			commands.Execute("click Paws");
			commands.Execute("wait 1");
			// The Paws button still opens -1280, and Next does not move on from it, so here -1280
			// is the last page.
			Assert.Equal(-1280, Page());
			commands.Execute("click Next");
			commands.Execute("wait 1");
			Assert.Equal(-1280, Page());
			Assert.DoesNotContain("BuyLife5", commands.Look());

			// Sent to the Lives page with no lives left, the shop opens on the first page and pages on from it.
			commands.Execute("click Close");
			commands.Execute("wait 1");
			Resource.AddModel(Resource.Type.Lives, -5);
			commands.Execute("click PlayClassic");
			commands.Execute("wait 1");
			// Zero lives turns the Play click into a trip to the Lives page, which this build does
			// not have, so the shop opens at 0.
			Assert.Equal(0, Page());
			commands.Execute("click Next");
			commands.Execute("wait 1");
			Assert.Equal(-640, Page());
			commands.Execute("quit");
		}
	}
}
