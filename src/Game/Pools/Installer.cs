/*
 * Binds pools for explosion flash and line effects. Each pool holds 20 instances of its prefab
 * resource, created at install time, and grows by one instance when empty.
 */
using ValviNia.Game.Explosions;
using Zenject;

namespace ValviNia.Game.Pools
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			Container.BindMemoryPool<ExplosionFlash, ExplosionFlash.Pool>()
				.WithInitialSize(20)
				.ExpandByOneAtATime()
				.FromComponentInNewPrefabResource("Prefabs/Pools/ExplosionFlash").NonLazy();

			Container.BindMemoryPool<ExplosionLine, ExplosionLine.Pool>()
				.WithInitialSize(20)
				.ExpandByOneAtATime()
				.FromComponentInNewPrefabResource("Prefabs/Pools/ExplosionLine").NonLazy();
		}
	}
}
