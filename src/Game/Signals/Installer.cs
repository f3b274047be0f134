/*
 * Declares the game's signals so they can be injected, listened to and fired. It also binds the
 * GameOver and BoosterUsed watchers as singletons under their interfaces, so Zenject calls their
 * Initialize and Dispose, which attach and detach their listeners.
 */
using Zenject;

namespace ValviNia.Game.Signals
{
    public class Installer : Installer<Installer>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<LaunchWave>();
            Container.DeclareSignal<SelectableItemMouseEnter>();
            Container.DeclareSignal<SelectableItemMouseDown>();
            Container.DeclareSignal<CombinationsFound>();
            Container.DeclareSignal<NewFieldState>();
            Container.DeclareSignal<DamageDealt>();
            Container.DeclareSignal<ViewDamaged>();
            Container.DeclareSignal<ItemModelChanged>();
            Container.DeclareSignal<BoosterUsed>();
            Container.DeclareSignal<GameOver>();
            Container.DeclareSignal<FieldGenerateComplete>();
            Container.BindInterfacesAndSelfTo<GameOverWatcher>().AsSingle();
            Container.BindInterfacesAndSelfTo<BoosterUsedWatcher>().AsSingle();
        }
    }
}
