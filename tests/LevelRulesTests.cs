/*
 * Tests level rules end to end through the host's text commands by clicking, pressing keys and
 * waiting, then checking counters, the saved player and the text that Look returns. Most tests
 * start with EnterLevel and lean on the board helpers imported from BoardTests, while the
 * time-trial test boots through Play instead. SpendLastMove builds on those helpers to reach the
 * out-of-moves state. Every test ends with quit.
 */
using System.Linq;
using ValviNia.Game;
using ValviNia.Game.Combinations;
using ValviNia.Game.Counters;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Game.Signals;
using ValviNia.Host;
using ValviNia.Model;
using ValviNia.Rooms;
using Xunit;
using static ValviNia.Tests.BoardTests;

namespace ValviNia.Tests
{
	public class LevelRulesTests
	{
		/// <summary>
		/// Leaves one move (as the cheats' moves field does) and spends it on a match.
		/// </summary>
		private static void SpendLastMove(Commands commands)
		{
			// With the counter at 1, the swap that follows uses the final move, so out-of-moves
			// handling runs once the match is played out.
			Get<SetMoves>().Fire(1);
			SwapHintedMove(commands);
			commands.Execute("wait 1");
		}

		[Fact]
		public void OutOfMovesTheOfferOfFifteenMovesIsBoughtWithCoins()
		{
			var commands = EnterLevel();
			Root.Player.Currency.Coins = 250;
			SwapHintedMove(commands);
			// One swap leaves 34, so the level starts with 35 moves. The same count is shown as
			// text.
			Assert.Equal(34, Get<MovesCounter>().Amount);
			Assert.Contains("AmountText \"34\"", commands.Look());

			SpendLastMove(commands);
			Assert.Contains("BuyMovesWindow", commands.Look());
			// The board may settle without a move while the loss is pending: play goes on shuffled.
			Recolor(Get<Field>(), Get<Field.View>(), NoMove);
			commands.Execute("click BuyMoves15");
			Settle(commands);
			Assert.Equal(15, Get<MovesCounter>().Amount);
			// Starting from 250 coins and keeping 50 means the 15-move offer cost 200.
			Assert.Equal(50, (int)Root.Player.Currency.Coins);
			Assert.DoesNotContain("BuyMovesWindow", commands.Look());
			Assert.NotNull(Get<MovesFinder>().Find());
			commands.Execute("quit");
		}

		[Fact]
		public void DecliningTheOfferFinishesAddsTheScoreToProgressAndTakesALife()
		{
			var commands = EnterLevel();
			Root.Player.Progress.ClassicTopScore = 1000;
			SpendLastMove(commands);
			// The score is read after the final match, so the finish window and Progress.Points
			// must both show exactly this value.
			var score = Get<ScoresCounter>().Amount;
			commands.Execute("click Close");
			commands.Execute("wait 2");
			Assert.Contains($"CurrentScore \"{score}\"", commands.Look());

			commands.Execute("click Accept");
			commands.Execute("wait 6");
			Assert.Equal(RoomId.Menu, RoomManager.Current.Id);
			Assert.Equal(score, Root.Player.Progress.Points);
			Assert.Equal(4, Root.Player.Lives.Amount);
			Assert.Contains("Count \"4\"", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void LeavingThroughTheExitDialogFinishesAndTakesALifeOnceWhenTheBackKeyIsPressedTwice()
		{
			var commands = EnterLevel();
			Root.Player.Progress.ClassicTopScore = 1000;
			SwapHintedMove(commands);
			var score = Get<ScoresCounter>().Amount;
			// Two Escape presses in a row are followed by one Accept. The later checks of lives
			// and of a single Menu scene show the finish ran only once.
			commands.Execute("key Escape");
			commands.Execute("key Escape");
			commands.Execute("wait 1");
			commands.Execute("click Accept");
			commands.Execute("wait 2");
			Assert.Contains($"CurrentScore \"{score}\"", commands.Look());
			commands.Execute("click Accept");
			commands.Execute("wait 4");
			Assert.Equal(RoomId.Menu, RoomManager.Current.Id);
			Assert.Equal(score, Root.Player.Progress.Points);
			Assert.Equal(4, Root.Player.Lives.Amount);
			Assert.Single(UnityEngine.Engine.LoadedScenes, s => s.name == "Menu");
			commands.Execute("quit");
		}

		[Fact]
		public void AWonFieldRaisesTheMultiplierAndAHighOneOffersZeroReplays()
		{
			var commands = EnterLevel();
			var field = Get<Field>();
			// Starting from 33, the win is expected to raise the multiplier to exactly 34.
			GameParameters.Multiplier = 33;
			// A cell whose item has no view is cleared too.
			var view = Get<Field.View>();
			// Item (0,0) loses its view but stays in the model, checking that such a cell still
			// counts toward the cleared field.
			view.RemoveItem(view[field[0, 0].Item]);
			// The cheats' win button: the field counts as cleared.
			Get<IWinDetector>().Win();
			commands.Execute("wait 8");

			Assert.Equal(34, GameParameters.Multiplier);
			// This counts the cells whose bottom layer is back in its initial state after the
			// field is renewed.
			Assert.Equal(56, field.GetAllCells().Count(c => c.Bottom.State == ItemState.Initial));
			// The win leaves a single move, so closing the zero-replays offer leads straight to
			// the buy-moves offer.
			Assert.Equal(1, Get<MovesCounter>().Amount);
			Assert.Contains("ZeroReplaysWindow", commands.Look());
			commands.Execute("click Close");
			commands.Execute("wait 2");
			Assert.Contains("BuyMovesWindow", commands.Look());
			commands.Execute("quit");
		}

		[Fact]
		public void ALossWhileAWinWaitsIsIgnoredAndTheWinRenewsTheField()
		{
			var commands = EnterLevel();
			var move = Move(commands);
			Swap(commands, move[0], move[1]);
			// The win comes while the swap is shown, so it waits for the next refill.
			Get<IWinDetector>().Win();
			Settle(commands);
			// A loss, as declining the zero-replays offer gives, while the board is still.
			Get<ILoseDetector>().Lose();
			commands.Execute("wait 1");
			Assert.DoesNotContain("BuyMovesWindow", commands.Look());

			SwapHintedMove(commands);
			Assert.Equal(1, GameParameters.Multiplier);
			// The renewed field restores the 35 moves, less the one swap just made.
			Assert.Equal(34, Get<MovesCounter>().Amount);
			commands.Execute("quit");
		}

		[Fact]
		public void TimeTrialRunsAMinuteFromTheFirstMatchThenFinishesWithoutAnOffer()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			commands.Execute("click Close");
			// The points are saved by quitting, and the second ToMenu reads them back from the
			// same data folder.
			Root.Player.Progress.Points = 5000;
			commands.Execute("quit");
			commands = Play.ToMenu(data);
			commands.Execute("click Close");
			commands.Execute("click PlayTimeTrial");
			commands.Execute("wait 5");
			Assert.Equal(GameMode.TimeTrial, GameParameters.Mode);
			// The tutorial's FAQ window (and the daily bonus, not taken yet) hold the clock while open.
			Assert.Contains("FaqWindow", commands.Look());
			// The number of windows that open is not fixed, so they are closed one at a time until
			// none remain.
			while (ValviNia.UI.Windows.WindowsManager.AnyOpened)
			{
				commands.Execute("click Close");
				commands.Execute("wait 1");
			}
			commands.Execute("wait 3");
			// A full minute still shows, so the clock has not started before the first match.
			Assert.Contains("AmountText \"01:00\"", commands.Look());

			SwapHintedMove(commands);
			var left = Get<TimeCounter>().Amount;
			Assert.True(left > 55);
			// Waiting one second less than what is left must not yet finish the level. The
			// following six seconds then cover the last second and the finish window.
			commands.Execute($"wait {left - 1}");
			Assert.DoesNotContain("FinishLevelWindow", commands.Look());
			// A second of the clock lasts a frame longer than a second.
			commands.Execute("wait 6");
			var screen = commands.Look();
			Assert.Contains("FinishLevelWindow", screen);
			// Time trial finishes without offering moves.
			Assert.DoesNotContain("BuyMovesWindow", screen);
			commands.Execute("quit");
		}

		[Fact]
		public void BoostersOpenAtTheirLevelAndEachWorksOnTheBoardForOneUnit()
		{
			var commands = EnterLevel();
			commands.Execute("click Blender");
			commands.Execute("wait 0.5");
			Assert.Contains("This booster opens at level 12", commands.Look());
			var boosters = Root.Player.Boosters;
			foreach (var data in new[] { boosters.Pin, boosters.Turner, boosters.Blender })
			{
				// Each booster gets exactly one unit, and the later sum of zero shows each unit
				// was spent.
				GiveOne(data);
			}
			commands.Execute("wait 3");
			var field = Get<Field>();

			// Pin: every tile of one colour.
			var colours = field.GetAllItems().OfType<Tile>().GroupBy(t => t.Color).ToList();
			commands.Execute("click Pin");
			Settle(commands);
			Assert.Contains(colours, g => g.All(t => t.State == ItemState.Dead));

			// Turner: the edge of the board, where no paw covers the plate.
			var edge = field.GetAllCells().Where(c => (c.Position.I % 6 == 0 || c.Position.J % 7 == 0) && !(c.Item is Paw)).ToList();
			commands.Execute("click Turner");
			Settle(commands);
			Assert.All(edge, c => Assert.Equal(ItemState.Dead, c.Bottom.State));

			// Blender: the items change places.
			var places = field.GetAllItems().ToDictionary(i => i, i => i.Position);
			commands.Execute("click Blender");
			Settle(commands);
			// Only living items are counted, and more than ten must have changed position.
			Assert.True(places.Count(p => p.Key.State != ItemState.Dead && p.Key.Position != p.Value) > 10);

			// Still 35 moves after three boosters means boosters cost no moves.
			Assert.Equal(35, Get<MovesCounter>().Amount);
			Assert.Equal(0, boosters.Pin.Amount + boosters.Turner.Amount + boosters.Blender.Amount);
			commands.Execute("click Pin");
			commands.Execute("wait 1");
			// With no Pin left, clicking it opens the shop.
			Assert.Contains("ShopWindow", commands.Look());
			commands.Execute("quit");
		}
	}
}
