using System;
using ValviNia.Configurations;
using ValviNia.Game.Operations;
using ValviNia.Languages;
using ValviNia.Model;
using Xunit;
using Zenject;

namespace ValviNia.Tests
{
	public class ContainerTests
	{
		[Fact]
		public void EachIPlatformDependentGetsTheConfiguredPlatform()
		{
			var data = Play.NewDataFolder();
			var commands = Play.ToMenu(data);
			Root.Player.Settings.Language = Language.Ru;
			commands.Execute("quit");

			commands = Play.ToMenu(data);
			Assert.Equal(Language.Ru, Localization.CurrentLanguage);
			commands.Execute("quit");

			commands = Play.ToMenu(data, "GameRoomFree");
			Assert.Equal(Language.En, Localization.CurrentLanguage);
			commands.Execute("quit");
			UnityEngine.Resources.Load<Config>("Config").SelectedPlatform = Config.Platform.Android;
		}

		[Fact]
		public void ARoomSeesTheProjectBindingsAndTheOperatorEveryOperationFactory()
		{
			var commands = Play.ToMenu();
			commands.Execute("click Close");
			commands.Execute("click PlayClassic");
			commands.Execute("wait 3");
			var game = Play.Container("Game");
			Assert.Same(ProjectContext.Instance.Container.Resolve<Config>(), game.Resolve<Config>());

			var factories = new[]
			{
				typeof(ShuffleOperation.Factory), typeof(DropDownOperation.Factory), typeof(SwapOperation.Factory),
				typeof(DamageOperation.Factory), typeof(BoosterOperation.Factory), typeof(SpawnOperation.Factory),
				typeof(GenerateFieldOperation.Factory), typeof(ClearFieldOperation.Factory)
			};
			var @operator = game.Resolve<Operator>();
			var getFactory = typeof(Operator).GetMethod("GetFactory");
			foreach (var factory in factories)
			{
				Assert.Same(game.Resolve(factory), getFactory.MakeGenericMethod(factory).Invoke(@operator, null));
			}
			commands.Execute("quit");
		}
	}
}
