using ValviNia.Model.CloudSaves;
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
			Container.BindInterfacesAndSelfTo<GoogleCloud>().AsSingle().WhenInjectedInto<Cloud>();
		}
	}
}
