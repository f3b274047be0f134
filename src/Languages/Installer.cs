using Zenject;

namespace ValviNia.Languages
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
		}
	}
}
