/*
 * Registers the player model and its sub-objects as single container instances, so injected
 * classes receive the same objects that Root.Player holds.
 */
using Zenject;

namespace ValviNia.Model
{
	public class NodesInstaller : Installer<NodesInstaller>
	{
		public override void InstallBindings()
		{
			// Reading Root.Player here loads or creates the player, so saved data is read before
			// any binding is made.
			Container.BindInstance(Root.Player).AsSingle();
			Container.BindInstance(Root.Player.Lives).AsSingle();
			Container.BindInstance(Root.Player.Boosters).AsSingle();
			Container.BindInstance(Root.Player.Currency).AsSingle();
			Container.BindInstance(Root.Player.Progress).AsSingle();
			Container.BindInstance(Root.Player.Settings).AsSingle();
			Container.BindInstance(Root.Player.Purchases).AsSingle();
			Container.BindInstance(Root.Player.Achievements).AsSingle();
		}
	}
}
