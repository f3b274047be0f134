using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using ValviNia.Game;
using ValviNia.Game.Approval;
using ValviNia.Game.Combinations;
using ValviNia.Game.Counters;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Game.Operations;
using ValviNia.Game.Signals;
using ValviNia.Host;
using ValviNia.Model;
using Xunit;

namespace ValviNia.Tests
{
	public class BoardTests
	{
		/// <summary>
		/// Boots a new player into a Classic level and waits until the board has appeared.
		/// </summary>
		public static Commands EnterLevel(string data = null, string button = "PlayClassic")
		{
			var commands = Play.ToMenu(data);
			commands.Execute("click Close");
			commands.Execute("click " + button);
			commands.Execute("wait 5");
			// A new player's first game opens the rules (the tutorial's FAQ step); its mask takes the pointer until closed.
			if (Object.FindObjectOfType<UI.Windows.FaqWindow>() != null)
			{
				commands.Execute("click Close");
				commands.Execute("wait 1");
			}
			return commands;
		}

		/// <summary>
		/// Enters new levels until chance gives a board that the test can use.
		/// </summary>
		private static Commands EnterLevelUntil(System.Func<bool> usable)
		{
			var commands = EnterLevel();
			while (!usable())
			{
				commands.Execute("quit");
				commands = EnterLevel();
			}
			return commands;
		}

		public static T Get<T>()
		{
			return Play.Container("Game").Resolve<T>();
		}

		internal static void Swap(Commands commands, Coords a, Coords b)
		{
			commands.Execute($"swap {a.I} {a.J} {b.I} {b.J}");
		}

		/// <summary>
		/// Opens a booster with one unit, its unlock already shown.
		/// </summary>
		internal static void GiveOne(Model.Boosters.Data booster)
		{
			booster.Locked = false;
			booster.WasUnlockShown = true;
			booster.Amount = 1;
		}

		/// <summary>
		/// The move the game hints at; a board left without a move is being shuffled first.
		/// </summary>
		internal static List<Coords> Move(Commands commands)
		{
			var move = Get<MovesFinder>().Find();
			for (var i = 0; move == null && i < 10; i++)
			{
				Settle(commands);
				move = Get<MovesFinder>().Find();
			}
			return move;
		}

		internal static void SwapHintedMove(Commands commands)
		{
			var move = Move(commands);
			Swap(commands, move[0], move[1]);
			Settle(commands);
		}

		/// <summary>
		/// Waits until the board's animations and cascades have ended (20 s at most).
		/// </summary>
		internal static void Settle(Commands commands)
		{
			for (var i = 0; i < 40 && (Get<Operator>().Visualizing || !Get<Operator>().Empty || i < 2); i++)
			{
				commands.Execute("wait 0.5");
			}
		}

		/// <summary>
		/// Every cell holds a plate or an emptied bottom, an item, and that item's view sits in its cell.
		/// </summary>
		private static bool Settled(Field field, Field.View view)
		{
			return field.GetAllCells().All(c => c.Item != null && view[c.Item] != null && view[c.Item].gameObject.activeSelf
				&& (Vector2)view[c.Item].transform.localPosition == (Vector2)c.Position.GetLocalPosition());
		}

		/// <summary>
		/// Runs the check on the board with two items exchanged, then puts them back.
		/// </summary>
		private static T Exchanged<T>(Field field, Coords a, Coords b, System.Func<T> check)
		{
			var items = new[] { field[a].Item, field[b].Item };
			field[a].Item = items[1].SetPosition(a);
			field[b].Item = items[0].SetPosition(b);
			var result = check();
			field[a].Item = items[0].SetPosition(a);
			field[b].Item = items[1].SetPosition(b);
			return result;
		}

		/// <summary>
		/// Six colours laid out so that no swap makes a line of three.
		/// </summary>
		internal static int NoMove(Coords c)
		{
			return (c.I + 2 * c.J) % 6;
		}

		internal static void Recolor(Field field, Field.View view, System.Func<Coords, int> color)
		{
			foreach (var cell in field.GetAllCells().Where(c => c.Item is Tile))
			{
				((Tile)cell.Item).SetColor((ItemColor)color(cell.Position));
				((TileView)view[cell.Item]).SetColor((ItemColor)color(cell.Position));
			}
		}

		/// <summary>
		/// The cells moved to the first place where each holds a tile (paws lie where they spawned) and none is taken, or null.
		/// </summary>
		private static Coords[] Place(Field field, Coords[] taken, params (int I, int J)[] cells)
		{
			return field.GetAllCells().Select(o => cells.Select(c => new Coords(o.Position.I + c.I, o.Position.J + c.J)).ToArray())
				.FirstOrDefault(p => p.All(c => Field.AreCoordsCorrect(c.I, c.J) && field[c].Item is Tile && !taken.Contains(c)));
		}

		private static void MakeSuper(Field.View view, Cell cell, SuperType type)
		{
			((Tile)cell.Item).SetSuperType(type);
			((TileView)view[cell.Item]).SetSuperType(type);
		}

		[Fact]
		public void TheLevelShowsAFullBoardAndAMatchClearsRefillsAndScores()
		{
			var commands = EnterLevel();
			var field = Get<Field>();
			var view = Get<Field.View>();
			Assert.Equal(56, field.GetAllCells().Count(c => c.Item != null && c.Bottom is Plate));
			Assert.True(Settled(field, view));
			Assert.Equal(56, commands.Look().Split('\n').Count(l => l.Contains("PlateView")));

			var before = field.GetAllItems().ToList();
			SwapHintedMove(commands);
			Assert.True(Get<ScoresCounter>().Amount > 0);
			Assert.True(field.GetAllItems().Except(before).Count() >= 3);
			Assert.True(field.GetAllCells().Count(c => c.Bottom.State == ItemState.Dead) >= 3);
			Assert.True(Get<Operator>().Empty);
			Assert.True(Settled(field, view));
			commands.Execute("quit");
		}

		[Fact]
		public void ASwapWithoutAMatchPutsBothItemsBack()
		{
			var commands = EnterLevel();
			var field = Get<Field>();
			var combinator = Get<Combinator>();
			var pair = field.GetAllCells().Where(c => c.Position.I < 6).Select(c => new[] { c.Position, new Coords(c.Position.I + 1, c.Position.J) })
				.First(p => field[p[0]].Item is Tile && field[p[1]].Item is Tile
					&& Exchanged(field, p[0], p[1], () => combinator.FindSimpleCombinations().IsEmpty()));
			var items = pair.Select(c => field[c].Item).ToList();

			Swap(commands, pair[0], pair[1]);
			Settle(commands);
			Assert.Equal(items, pair.Select(c => field[c].Item));
			Assert.Equal(35, Get<MovesCounter>().Amount);
			Assert.Equal(0, Get<ScoresCounter>().Amount);
			Assert.True(Settled(field, Get<Field.View>()));
			commands.Execute("quit");
		}

		[Fact]
		public void AnIdleBoardHintsAMoveAndABoardWithoutMovesIsShuffled()
		{
			var commands = EnterLevel();
			var field = Get<Field>();
			var view = Get<Field.View>();
			Settle(commands);
			var move = Move(commands);
			commands.Execute("wait 4.5");
			Assert.All(move, c => Assert.NotEqual(Vector3.zero, view[field[c].Item].InnerContent.localPosition));

			Recolor(field, view, NoMove);
			Assert.Null(Get<MovesFinder>().Find());
			Get<NewFieldState>().Fire();
			Get<Operator>().VisualizeAll();
			Settle(commands);
			Assert.NotNull(Get<MovesFinder>().Find());
			Assert.True(Settled(field, view));
			commands.Execute("quit");
		}

		[Fact]
		public void ALineWithALongItemClearsItsWholeRow()
		{
			var commands = EnterLevel();
			var field = Get<Field>();
			var move = Move(commands);
			var cell = Exchanged(field, move[0], move[1], () => Get<Combinator>().FindSimpleCombinations().Combinations.Values
				.SelectMany(l => l).SelectMany(l => l.Cells.Append(l.Center)).First(c => c != null && (c.Position == move[0] || c.Position == move[1])));
			// The item that moves into the line becomes a horizontal long item, as the cheats do.
			MakeSuper(Get<Field.View>(), field[cell.Position == move[0] ? move[1] : move[0]], SuperType.HLong);

			// A paw takes the blow for the plate under it.
			var row = Exchanged(field, move[0], move[1], () => field.GetRow(cell.Position.J).Where(c => !(c.Item is Paw)).ToList());

			Swap(commands, move[0], move[1]);
			Settle(commands);
			Assert.All(row, c => Assert.Equal(ItemState.Dead, c.Bottom.State));
			Assert.True(Get<ScoresCounter>().Amount >= 2 * row.Count);
			commands.Execute("quit");
		}

		[Fact]
		public void ACrossTakesEveryRunThatCrossesItsColumnAndNoOtherCrossesRuns()
		{
			var commands = EnterLevel();
			var field = Get<Field>();
			Settle(commands);
			// A Red Z (a column run crossed by a row run at each end) and a Blue L, on four colours laid out without lines.
			var z = Place(field, new Coords[0], (0, 0), (1, 0), (2, 0), (2, 1), (2, 2), (3, 2), (4, 2));
			var l = Place(field, z, (0, 0), (0, 1), (0, 2), (1, 2), (2, 2));
			Recolor(field, Get<Field.View>(), c => z.Contains(c) ? 0 : l.Contains(c) ? 1 : 2 + (c.I + 2 * c.J) % 4);

			var crosses = Get<Combinator>().FindSimpleCombinations().Combinations[CombinationType.Cross];
			Assert.Equal(z.Concat(l).OrderBy(c => c.J * 7 + c.I),
				crosses.SelectMany(c => c.Cells.Append(c.Center)).Select(c => c.Position).OrderBy(c => c.J * 7 + c.I));
			Get<NewFieldState>().Fire();
			Get<Operator>().VisualizeAll();
			Settle(commands);
			Assert.All(z.Concat(l), c => Assert.Equal(ItemState.Dead, field[c].Bottom.State));
			commands.Execute("quit");
		}

		[Fact]
		public void ALineWhoseItemsTheBlastsTookStillEnds()
		{
			// Two Red rows of four, each ending in a cross item, and a Blue column of four beside them: the crosses take every
			// item of the column but its centre, and no paw lies next to the column to be taken by it.
			var shape = new[] { (0, 0), (1, 0), (2, 0), (3, 0), (0, 4), (1, 4), (2, 4), (3, 4), (4, 0), (4, 1), (4, 2), (4, 3), (3, 2), (5, 0), (5, 1), (5, 2), (5, 3) };
			Coords[] cells = null;
			var commands = EnterLevelUntil(() => (cells = Place(Get<Field>(), new Coords[0], shape)) != null);
			var field = Get<Field>();
			var view = Get<Field.View>();
			Recolor(field, view, c => cells.Take(8).Contains(c) ? 0 : cells.Skip(8).Take(4).Contains(c) ? 1 : 2 + (c.I + 2 * c.J) % 4);
			MakeSuper(view, field[cells[3]], SuperType.Cross);
			MakeSuper(view, field[cells[7]], SuperType.Cross);

			Get<NewFieldState>().Fire();
			Get<Operator>().VisualizeAll();
			Settle(commands);
			Assert.False(Get<Operator>().Visualizing);
			Assert.True(Get<Operator>().Empty);
			Assert.True(Settled(field, view));
			commands.Execute("quit");
		}

		[Fact]
		public void ASuperLongItemEndsOnceTheLastItemItSetsOffHasBlownUp()
		{
			// A super-long item swapped with a Red horizontal long item below it in column 0, first the only Red tile, then
			// with a second one in column 3: each Red tile becomes a horizontal long item, and the one in column 0 sweeps
			// its row the longest. No paw lies next to the pair, to be set off by it too.
			foreach (var reds in new[] { 1, 2 })
			{
				Cell[] pair = null;
				var commands = EnterLevelUntil(() => (pair = Enumerable.Range(0, 7).Select(j => new[] { Get<Field>()[0, j], Get<Field>()[0, j + 1] })
					.FirstOrDefault(p => p.SelectMany(c => Get<Field>().GetNear(c).Append(c)).All(c => c.Item is Tile))) != null);
				var field = Get<Field>();
				var view = Get<Field.View>();
				Recolor(field, view, c => 1 + (c.I + 2 * c.J) % 5);
				var row = field.GetRow(pair[0].Position.J).Skip(1).Where(c => c.Item is Tile).Select(c => c.Item).ToList();
				MakeSuper(view, pair[0], SuperType.SuperLong);
				foreach (var cell in field.GetAllCells().Where(c => c.Item is Tile && c.Position.I == 3 && c.Position.J != pair[0].Position.J
					&& c.Position.J != pair[1].Position.J).Take(reds - 1).Append(pair[1]))
				{
					((Tile)cell.Item).SetColor(ItemColor.Red);
					((TileView)view[cell.Item]).SetColor(ItemColor.Red);
				}
				MakeSuper(view, pair[1], SuperType.HLong);

				// When the blast reports back, every tile of the long row has played its explosion up to its own report.
				var early = new List<bool>();
				System.Action<int> check = _ => early.Add(row.Any(i => view[i].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 0.3f));
				Get<ViewDamaged>().Listen(check);
				Swap(commands, pair[0].Position, pair[1].Position);
				Settle(commands);
				Get<ViewDamaged>().Unlisten(check);
				Assert.False(early[0]);
				commands.Execute("quit");
			}
		}

		[Fact]
		public void ALineOfThreeIsAMatchWithAPawAboveItsEnd()
		{
			// Paws spawn by chance.
			var commands = EnterLevelUntil(() => Get<Field>().GetAllItems().OfType<Paw>().Any());
			var field = Get<Field>();
			Recolor(field, Get<Field.View>(), NoMove);
			Assert.False(field.HasCombinations());
			var end = field.GetAllCells().Select(c => c.Position)
				.First(p => p.I >= 2 && p.J >= 1 && Enumerable.Range(0, 3).All(n => field[p.I - n, p.J].Item is Tile));
			foreach (var n in Enumerable.Range(0, 3))
			{
				((Tile)field[end.I - n, end.J].Item).SetColor((ItemColor)NoMove(end));
			}
			var paw = field.GetAllItems().OfType<Paw>().First();
			Assert.True(Exchanged(field, paw.Position, new Coords(end.I, end.J - 1), field.HasCombinations));
			commands.Execute("quit");
		}

		[Fact]
		public void APraiseTextShownAgainFlashesItsOutline()
		{
			var commands = EnterLevel();
			var approval = Get<ApprovalView>();
			approval.Show(1);
			commands.Execute("wait 2");
			// The pool hands out the text that its last showing faded.
			approval.Show(1);
			commands.Execute("wait 0.6");
			Assert.Equal(255, approval.GetComponentsInChildren<TextMeshProUGUI>().Single().outlineColor.a);
			commands.Execute("quit");
		}

		[Fact]
		public void ThePinTakesTheMostCommonColourAndLeavesThePaws()
		{
			// Paws spawn by chance: the board must hold at least two to outnumber Blue together with Red.
			var commands = EnterLevelUntil(() => Get<Field>().GetAllItems().OfType<Paw>().Count() >= 2);
			GiveOne(Root.Player.Boosters.Pin);
			commands.Execute("wait 3");
			var field = Get<Field>();
			// Three cells in a line never share (I + 2J) % 3, so the colour pairs Red/Orange, Blue/Yellow and
			// Green/Purple leave no line however a pair is split: Red 10, Blue 11, Green 9, the others fewer.
			var tiles = field.GetAllItems().OfType<Tile>().Select(t => t.Position).ToList();
			int Pair(Coords c) => (c.I + 2 * c.J) % 3;
			Recolor(field, Get<Field.View>(), c => Pair(c) + (tiles.Where(t => Pair(t) == Pair(c)).ToList().IndexOf(c) < new[] { 10, 11, 9 }[Pair(c)] ? 0 : 3));
			var items = field.GetAllItems().Select(i => i.ToString()).ToList();
			Assert.Equal(10, field.GetSameColor(ItemColor.Red).Count());
			// Dead items go back to the pool and come again as new ones, so each death is noted as it happens.
			var dead = new List<string>();
			Get<ItemModelChanged>().Listen(i => dead.Add(i.State == ItemState.Dead ? i.ToString() : null));

			commands.Execute("click Pin");
			Settle(commands);
			Assert.Equal(11, items.Count(i => i.StartsWith("Blue") && dead.Contains(i)));
			Assert.Contains(items, i => i.StartsWith("Red") && !dead.Contains(i));
			Assert.Contains(items, i => i.StartsWith("Paw") && !dead.Contains(i));
			commands.Execute("quit");
		}
	}
}
