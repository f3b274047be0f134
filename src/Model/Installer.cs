using ValviNia.Configurations;
using ValviNia.Model.CloudSaves;
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.Model
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo<Root>().AsSingle();
			// Nodes are bound after Root so they can depend on it.
			NodesInstaller.Install(Container);
			Container.BindInterfacesAndSelfTo<Cloud>().AsSingle();
			// GoogleCloud is offered only to Cloud, so other consumers of ICloudService get the
			// Cloud wrapper.
			// The game-room builds keep the cloud save on the game's server.
			if (Resources.Load<Config>("Config").SelectedPlatform.IsOneOf(Config.Platform.GameRoomFree, Config.Platform.GameRoomPaid))
				Container.BindInterfacesAndSelfTo<StandaloneCloud>().AsSingle().WhenInjectedInto<Cloud>();
			else
				Container.BindInterfacesAndSelfTo<GoogleCloud>().AsSingle().WhenInjectedInto<Cloud>();
		}
	}
}
