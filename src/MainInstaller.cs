using Zenject;

namespace ValviNia
{
	/// <summary>
	/// Installer of the Main scene, the parent context of every room scene.
	/// </summary>
	public class MainInstaller : MonoInstaller<MainInstaller>
	{
		public override void InstallBindings()
		{
			Rooms.Installer.Install(Container);
			Tutorials.Installer.Install(Container);
		}
	}
}
