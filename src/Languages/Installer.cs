using Zenject;

namespace ValviNia.Languages
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			Container.Bind<LocalizationTable>().FromResource("Localization").AsSingle();

			// Non-lazy, so the texts are readable and follow the language before any view asks.
			Container.BindInterfacesAndSelfTo<Localization>().AsSingle().NonLazy();
		}
	}
}
