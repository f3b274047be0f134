/*
 * Sets up the game scene container with the core gameplay services as singletons, the items root
 * transform, a pooled score text, every sub-installer and the Move factory.
 */
using ValviNia.Game.Combinations;
using ValviNia.Game.GUI;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.UI;
using TMPro;
using UnityEngine;
using Zenject;
using Installer = ValviNia.Game.Items.Installer;

namespace ValviNia.Game
{
    public class GameInstaller : MonoInstaller<GameInstaller>
    {
        public override void InstallBindings()
        {
            // IInstantiator is rebound to this scene container, so instantiation resolves against
            // its bindings.
            Container.Rebind<IInstantiator>().FromInstance(Container).AsSingle();
            Container.BindInterfacesAndSelfTo<Hint>().AsSingle();
            Container.BindInterfacesAndSelfTo<Shuffler>().AsSingle();
            Container.BindInterfacesAndSelfTo<Combinator>().AsSingle();
            Container.BindInterfacesAndSelfTo<MovesFinder>().AsSingle();
            Container.BindInterfacesAndSelfTo<IdleAnimation>().AsSingle();
            Container.BindInterfacesAndSelfTo<Watchers.WaveWatcher>().AsSingle();
            // The transform is found by tag on first resolve and then kept as a single instance.
            Container.Bind<Transform>().WithId("ItemsRoot").FromMethod(context => GameObject.FindGameObjectWithTag("ItemsRoot").transform).AsSingle();
            // Score texts come from a prefab resource, start with 5 instances and double when
            // exhausted; only ScoresCounterView receives this pool.
            Container.BindMemoryPool<TextMeshProUGUI, TextPool>()
                .WithInitialSize(5)
                .ExpandByDoubling()
                .FromComponentInNewPrefabResource("Prefabs/Pools/ScoresText")
                .WhenInjectedInto<ScoresCounterView>();
            // Installer here is the items installer from the using alias, not Field.Installer.
            Installer.Install(Container);
            Watchers.Installer.Install(Container);
            Approval.Installer.Install(Container);
            Counters.Installer.Install(Container);
            Field.Installer.Install(Container);
            Pools.Installer.Install(Container);
            Signals.Installer.Install(Container);
            Destructions.Installer.Install(Container);
            Operations.Installer.Install(Container);
            Components.Installer.Install(Container);
            Rewards.Installer.Install(Container);
            // Move.Factory creates a Move from an item and its target coords, which Generator uses
            // for falls.
            Container.BindFactory<Item, Coords, Move, Move.Factory>();
        }
    }
}
