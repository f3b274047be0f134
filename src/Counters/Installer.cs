/*
 * Registers each counter and Levels as one shared instance, bound to itself and all its
 * interfaces, so the container makes the Initialize and Dispose calls for those that implement
 * them.
 */
namespace ValviNia.Counters {
	using Zenject;

	public class Installer : Installer<Installer> {
		public override void InstallBindings () {
			Container.BindInterfacesAndSelfTo<LivesCooldownCounter> ().AsSingle ();
			Container.BindInterfacesAndSelfTo<LivesCounter> ().AsSingle ();
			Container.BindInterfacesAndSelfTo<ProgressCounter> ().AsSingle ();
			Container.BindInterfacesAndSelfTo<CoinsCounter> ().AsSingle ();
			Container.BindInterfacesAndSelfTo<PawsCounter> ().AsSingle ();
			Container.BindInterfacesAndSelfTo<Levels> ().AsSingle ();
		}
	}
}
