using Zenject;

namespace ValviNia.Tutorials
{
	public partial class Installer : Installer<Installer>
	{
	}
}
