/*
 * Binds the block prefabs to the container and injects the cheats menu directly, so its Construct
 * method receives them.
 */
namespace ValviNia.Cheats {
	using UnityEngine;
	using Zenject;

	public class CheatsInstaller : MonoInstaller<CheatsInstaller> {
		[SerializeField] private Block[] _blocksPrefabs;
		[SerializeField] private CheatsMenu _menu;

		public override void InstallBindings () {
			Container.BindInstance (_blocksPrefabs);
			Container.Inject(_menu);
		}
	}
}
