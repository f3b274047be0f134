/*
 * Checks that player state survives a restart with the same data folder but not with a new one,
 * and that the autosave reported through Root.Saved writes only after a change and holds back
 * while a level runs, writing once on quit.
 */
using ValviNia.Model;
using Xunit;

namespace ValviNia.Tests
{
	public class SaveTests
	{
		[Fact]
		public void ANewStartWithTheSameDataFolderFindsTheSameProgress()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			var installed = Root.Player.InstallTime;
			Root.Player.Currency.Coins = 123;
			Root.Player.TotalPoints = 456;
			commands.Execute("quit");

			commands = Play.ToMenu(data);
			Assert.Equal(installed, Root.Player.InstallTime);
			Assert.Equal(123, (int)Root.Player.Currency.Coins);
			Assert.Equal(456, (int)Root.Player.TotalPoints);
			commands.Execute("quit");

			// A fresh data folder starts a new save, so the 123 coins from the other folder must
			// not appear.
			Play.ToMenu(Play.NewDataFolder()).Execute("quit");
			Assert.NotEqual(123, (int)Root.Player.Currency.Coins);
		}

		[Fact]
		public void AutosaveWritesOnlyChangesAndNeverDuringALevel()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			commands.Execute("wait 2");
			var saves = 0;
			System.Action<string> count = data => saves++;
			Root.Saved += count;

			commands.Execute("wait 3");
			// Three seconds with nothing changed bring no save, while one change is written once
			// within 1.5 seconds.
			Assert.Equal(0, saves);
			Root.Player.Currency.Paws = 7;
			commands.Execute("wait 1.5");
			Assert.Equal(1, saves);

			commands.Execute("click PlayClassic");
			commands.Execute("wait 5");
			saves = 0;
			Root.Player.Currency.Paws = 8;
			commands.Execute("wait 3");
			// Inside the level the changed paws are not written even after three seconds; the quit
			// then writes them exactly once.
			Assert.Equal(0, saves);

			commands.Execute("quit");
			Assert.Equal(1, saves);
			// The handler is removed so saves made after this test are not counted into it.
			Root.Saved -= count;
		}
	}
}
