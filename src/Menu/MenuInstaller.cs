/*
 * Sets up the Zenject bindings for the menu scene. The container serves as its own instantiator,
 * and the scene's ProgressCounterView is registered for late initialization. It also binds a pool
 * of TextMeshProUGUI built from a prefab resource, DailyBonus and GUIInitializer as singletons,
 * and this installer's transform under the id "GUIRoot".
 */
using ValviNia.Counters.Views;
using ValviNia.Extensions.Zenject;
using ValviNia.UI;
using ValviNia.UI.Windows.Daily;
using TMPro;
using UnityEngine;
using Zenject;

namespace ValviNia.Menu
{
    public class MenuInstaller : MonoInstaller<MenuInstaller>
    {
        public override void InstallBindings()
        {
            Container.Rebind<IInstantiator>().FromInstance(Container).AsSingle();
            // FindObjectOfType searches the loaded scene when the bindings are installed, so the
            // view must already be present in the scene.
            Container.Bind<ILateInitializable>().FromInstance(FindObjectOfType<ProgressCounterView>());
            // The level label's fading clone comes from this pool.
            Container.BindMemoryPool<TextMeshProUGUI, TextPool>().FromComponentInNewPrefabResource("Prefabs/Pools/ScoresText");
            Container.BindInterfacesAndSelfTo<DailyBonus>().AsSingle();
            Container.Bind<Transform>().WithId("GUIRoot").FromInstance(transform).AsSingle();
            // NonLazy creates GUIInitializer when the container starts, even if nothing asks for
            // it.
            Container.BindInterfacesAndSelfTo<GUIInitializer>().AsSingle().NonLazy();
        }
    }
}
