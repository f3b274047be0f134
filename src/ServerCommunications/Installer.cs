using Zenject;

namespace ValviNia.ServerCommunications
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
		}
	}
}
