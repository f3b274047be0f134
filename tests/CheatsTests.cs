/*
 * Tests the cheats panel: started on the Cheats scene, which loads Main, F1 slides the panel in
 * and its edits change the save or the running level. Settle polls the Game container's Operator
 * between waits, and Tap sends a tile's world position as a tap command.
 */
using System;
using System.Linq;
using UnityEngine;
using ValviNia.Cheats;
using ValviNia.Counters;
using ValviNia.Game;
using ValviNia.Game.Counters;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Host;
using ValviNia.Model;
using ValviNia.UI;
using ValviNia.Game.Operations;
using Zenject;
using Xunit;
using Object = UnityEngine.Object;

namespace ValviNia.Tests
{
	public class CheatsTests
	{
		[Fact]
		public void TheCheatsSceneLoadsMainAndItsPanelEditsTheSave()
		{
			var data = Play.NewDataFolder();
			var commands = Play.Start(data, null, "Cheats");
			commands.Execute("wait 8");
			Assert.Contains(Engine.LoadedScenes, s => s.name == "Main");
			Assert.NotNull(Object.FindObjectOfType<MainBlock>());
			var panel = (RectTransform)Object.FindObjectOfType<CheatsMenu>().transform;
			commands.Execute("click Close");
			commands.Execute("wait 1");
			commands.Execute("key F1");
			commands.Execute("wait 1");
			// Open, the panel sits at x 300 behind a window mask; closed, at x 0 with no mask.
			Assert.Equal(300, panel.anchoredPosition.x);
			Assert.NotNull(Object.FindObjectOfType<WindowMask>());

			commands.Execute("type CoinsEdit 500");
			commands.Execute("click CoinsEdit");
			commands.Execute("type LevelEdit 5");
			commands.Execute("click LevelEdit");
			// A negative paw edit is saved as 0, as the check after the restart shows.
			commands.Execute("type PawEdit -3");
			commands.Execute("click PawEdit");
			commands.Execute("click CheatsButton");
			commands.Execute("wait 1");
			Assert.Equal(0, panel.anchoredPosition.x);
			Assert.Null(Object.FindObjectOfType<WindowMask>());
			commands.Execute("quit");

			// A restart on the same folder proves the edits reached the save: level 5 is stored as
			// LevelToPoints(5) + 1 points.
			Play.ToMenu(data).Execute("quit");
			Assert.Equal(500, (int)Root.Player.Currency.Coins);
			Assert.Equal(Levels.LevelToPoints(5) + 1, (int)Root.Player.Progress.Points);
			Assert.Equal(0, (int)Root.Player.Currency.Paws);
		}

		[Fact]
		public void TheGameBlockActsOnTheLevelAndGoesWithIt()
		{
			var commands = Play.Start(null, null, "Cheats");
			commands.Execute("wait 8");
			commands.Execute("click Close");
			commands.Execute("click PlayClassic");
			commands.Execute("wait 5");
			commands.Execute("click Close");
			commands.Execute("key F1");
			commands.Execute("wait 1");
			var game = Play.Container("Game");

			commands.Execute("type MovesEdit 3");
			commands.Execute("click MovesEdit");
			Assert.Equal(3, game.Resolve<MovesCounter>().Amount);

			// The board's last tile: made a cross, it finds its whole square claimed by the collapse.
			var item = (Tile)game.Resolve<Game.Field.Field>().GetAllCells().Last(c => c.Item is Tile).Item;
			var tile = Object.FindObjectsOfType<ItemView>().First(v => v.Item == item);
			// Red is taken unless the tile is already red, so the colour always changes.
			var color = item.Color == ItemColor.Red ? ItemColor.Blue : ItemColor.Red;
			commands.Execute("click Tile" + color);
			Tap(commands, tile);
			Assert.Equal(color, item.Color);
			commands.Execute("click TileCross");
			// TileStatus chosen after TileCross replaces it, and its tap leaves the tile Simple;
			// TileCross alone then makes it a cross.
			commands.Execute("click TileStatus");
			Tap(commands, tile);
			Assert.Equal(SuperType.Simple, item.SuperType);
			commands.Execute("click TileCross");
			Tap(commands, tile);
			Assert.Equal(SuperType.Cross, item.SuperType);

			commands.Execute("click Collapse");
			Settle(commands, game);
			Assert.True(game.Resolve<ScoresCounter>().Amount > 0);
			var multiplier = GameParameters.Multiplier;
			commands.Execute("click Win");
			Settle(commands, game);
			// Win raises the multiplier by one, and the next level's moves come out as 35 less the
			// new multiplier.
			Assert.Equal(multiplier + 1, GameParameters.Multiplier);
			Assert.Equal(35 - GameParameters.Multiplier, game.Resolve<MovesCounter>().Amount);

			Play.LeaveLevel(commands, 4);
			Assert.Null(Object.FindObjectOfType<GameBlock>());
			Assert.NotNull(Object.FindObjectOfType<MainBlock>());
			commands.Execute("quit");
		}

		/// <summary>
		/// Cascades last as long as the board makes them: waits until nothing is left to show.
		/// </summary>
		private static void Settle(Commands commands, DiContainer game)
		{
			var @operator = game.Resolve<Operator>();
			// Waits at least 5 seconds, then until the Operator shows nothing and holds nothing,
			// giving up after 60.
			for (var i = 0; i < 60 && (i < 5 || @operator.Visualizing || !@operator.Empty); i++)
			{
				commands.Execute("wait 1");
			}
		}

		private static void Tap(Commands commands, ItemView view)
		{
			var position = view.transform.position;
			// Invariant formatting keeps the decimal point a dot, so the command reads the same
			// under any culture.
			commands.Execute(FormattableString.Invariant($"tap {position.x} {position.y}"));
		}
	}
}
