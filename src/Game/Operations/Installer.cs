/*
 * Zenject installer for the operation layer. The Operator is a single instance bound to itself and
 * its interfaces. Each operation factory is bound through BindFactory with its parameter types.
 * Each factory is also exposed as IFactory, which resolves to that same instance, so all eight can
 * be resolved together as IFactory.
 */
using System.Collections.Generic;
using ValviNia.Game.Boosters;
using ValviNia.Game.Destructions;
using ValviNia.Game.Items.Model;
using Zenject;

namespace ValviNia.Game.Operations
{
    public class Installer : Installer<Installer>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<Operator>().AsSingle();

            // FromResolve returns the factory that BindFactory registers below instead of creating
            // another one.
            Container.Bind<IFactory>().To<ShuffleOperation.Factory>().FromResolve();
            Container.Bind<IFactory>().To<DropDownOperation.Factory>().FromResolve();
            Container.Bind<IFactory>().To<SwapOperation.Factory>().FromResolve();
            Container.Bind<IFactory>().To<DamageOperation.Factory>().FromResolve();
            Container.Bind<IFactory>().To<BoosterOperation.Factory>().FromResolve();
            Container.Bind<IFactory>().To<SpawnOperation.Factory>().FromResolve();
            Container.Bind<IFactory>().To<GenerateFieldOperation.Factory>().FromResolve();
            Container.Bind<IFactory>().To<ClearFieldOperation.Factory>().FromResolve();

            Container.BindFactory<Dictionary<Coords, UnityEngine.Vector3>, SpawnOperation, SpawnOperation.Factory>();
            Container.BindFactory<List<DestroyNode>, DamageOperation, DamageOperation.Factory>();
            // Swap takes two items and a bool.
            Container.BindFactory<Item, Item, bool, SwapOperation, SwapOperation.Factory>();
            Container.BindFactory<GenerateFieldOperation, GenerateFieldOperation.Factory>();
            Container.BindFactory<IBooster, BoosterOperation, BoosterOperation.Factory>();
            Container.BindFactory<List<Move>, DropDownOperation, DropDownOperation.Factory>();
            Container.BindFactory<ShuffleOperation, ShuffleOperation.Factory>();
            Container.BindFactory<ClearFieldOperation, ClearFieldOperation.Factory>();
        }
    }
}
