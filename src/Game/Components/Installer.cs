/*
 * Registers the three default item components so that each is added as a new component on the
 * GameObject being injected. Each one resolves both as itself and as every interface it
 * implements.
 */
using Zenject;

namespace ValviNia.Game.Components
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo<DefaultSelectionComponent>().FromNewComponentSibling();
			Container.BindInterfacesAndSelfTo<DefaultColorComponent>().FromNewComponentSibling();
			Container.BindInterfacesAndSelfTo<DefaultSuperComponent>().FromNewComponentSibling();
		}
	}
}
