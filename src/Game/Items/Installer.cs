/*
 * Registers item views and models with Zenject. There is one prefab view pool per item type under
 * the transform bound as "ItemsRoot". Each model type gets a spawner built in its own subcontainer
 * with a private model pool. The file also binds the appearance visualization and one appearance
 * handler per item type, with Paw reusing the tile handler.
 */
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using Zenject;

namespace ValviNia.Game.Items
{
	public class Installer : Installer<Installer>
	{	
		/// <summary>
		/// The initial size of both the plate view pool and the plate model pool.
		/// </summary>
		private const int FIELD_SIZE = 56;
		
		public override void InstallBindings()
		{
			var root = Container.ResolveId<UnityEngine.Transform>("ItemsRoot");
		
			// Tile views start at 84 instances, while tile models start at 112.
			Container.BindMemoryPool<ItemView, ItemView.Pool>()
				.WithInitialSize(84)
				.WithId(ItemType.Tile)
				.FromComponentInNewPrefabResource("Prefabs/Items/TileView")
				.UnderTransform(root);
		
			Container.BindMemoryPool<ItemView, ItemView.Pool>()
				.WithInitialSize(FIELD_SIZE)
				.WithId(ItemType.Plate)
				.FromComponentInNewPrefabResource("Prefabs/Items/PlateView")
				.UnderTransform(root);
		
			Container.BindMemoryPool<ItemView, ItemView.Pool>()
				.WithInitialSize(10)
				.WithId(ItemType.Paw)
				.FromComponentInNewPrefabResource("Prefabs/Items/PawView")
				.UnderTransform(root);
			
			// Three Spawner bindings share one contract without ids, so consumers resolve them
			// together as a list rather than singly.
			Container.Bind<Spawner>()
				.FromSubContainerResolve()
				.ByMethod(subContainer => BindSpawner<Paw, PawSpawner>(subContainer, 10))
				.AsSingle();
			
			Container.Bind<Spawner>()
				.FromSubContainerResolve()
				.ByMethod(subContainer => BindSpawner<Tile, TileSpawner>(subContainer, 112))
				.AsSingle();
			
			Container.Bind<Spawner>()
				.FromSubContainerResolve()
				.ByMethod(subContainer => BindSpawner<Plate, PlateSpawner>(subContainer, FIELD_SIZE))
				.AsSingle();
			
			Container.BindInterfacesAndSelfTo<AppearanceVisualization>()
				.AsSingle()
				.NonLazy();
			
			Container.Bind<AppearanceHandler>()
				.WithId(ItemType.Plate)
				.To<PlateAppearanceHandler>()
				.AsSingle();
			
			Container.Bind<AppearanceHandler>()
				.WithId(ItemType.Tile)
				.To<TileAppearanceHandler>()
				.AsSingle();

			Container.Bind<AppearanceHandler>()
				.WithId(ItemType.Paw)
				.To<TileAppearanceHandler>()
				.AsSingle();
		}

		/// <summary>
		/// Each subcontainer gets its own Item pool that creates TItem and doubles when empty, plus
		/// the spawner that draws from it, so spawners never share pools.
		/// </summary>
		private void BindSpawner<TItem, TSpawner>(DiContainer subContainer, int poolSize)
			where TItem : Item
			where TSpawner : Spawner
		{
			subContainer.BindMemoryPool<Item, Item.Pool>()
				.WithInitialSize(poolSize)
				.ExpandByDoubling()
				.To<TItem>();
			subContainer.Bind<Spawner>()
				.To<TSpawner>()
				.AsSingle();
		}
	}
}
