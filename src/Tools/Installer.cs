/*
 * Adds GuiDrawer and FpsDisplay components to the game object of the resolved MonoView, each bound
 * as a single non-lazy instance so it is created when the container starts.
 */
using Zenject;

namespace ValviNia.Tools
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			var origin = Container.Resolve<MonoView>().gameObject;
			Container.Bind<GuiDrawer>()
				.FromNewComponentOn(origin)
				.AsSingle()
				.NonLazy();
			Container.Bind<FpsDisplay>()
				.FromNewComponentOn(origin)
				.AsSingle()
				.NonLazy();
		}
	}
}
