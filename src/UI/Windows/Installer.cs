/*
 * Zenject installer for the window system. It binds the windows manager, the shared windows root,
 * the mask, the settings window, every window prefab under Prefabs/Windows, three popups, watcher
 * services, the achievement item factory and several support services. The settings window and the
 * popups are instantiated from Resources prefabs under the root that FindRoot finds once and
 * caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Extensions;
using ValviNia.Sprites;
using ValviNia.Support;
using ValviNia.UI.Windows.Achievements;
using ValviNia.UI.Windows.Rate;
using ValviNia.UI.Windows.Settings;
using ValviNia.ViewsTagging;
using Redist.Core;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace ValviNia.UI.Windows
{
    public class Installer : Zenject.Installer<Installer>
    {
#region Private vars
        Transform _root;
#endregion

#region Public
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<WindowsManager>().AsSingle().NonLazy();
            // Resolved through FindRoot, so the tagged root is looked up once and reused for every
            // window placed under it.
            Container.Bind<Transform>().WithId("WindowsRoot").ToSelf().FromMethod(FindRoot);

            // Resources.FindObjectsOfTypeAll also returns inactive objects; the first match wins,
            // and FirstOrDefault yields null if no mask is loaded.
            Container.Bind<WindowMask>().ToSelf().FromMethod(context => Resources.FindObjectsOfTypeAll<WindowMask>().FirstOrDefault()).AsSingle();

            Container.BindInterfacesAndSelfTo<SettingsWindow>().FromComponentInNewPrefabResource("Prefabs/SettingsWindow")
                            .UnderTransform(FindRoot).AsSingle();

            Dictionary<Type, GameObject> windows = GetAllWindows();
            Container.Bind<Dictionary<Type, GameObject>>().FromInstance(windows).AsSingle();
            // Each window is bound to the component on the loaded prefab itself, keyed by its
            // concrete type, so every window type resolves to a single instance.
            windows.Values.Select(w => w.GetComponent<Window>())
                   .ForEach(w =>
                   {
                       Container.BindInterfacesAndSelfTo(w.GetType()).FromInstance(w).AsSingle();
                   });

            // NonLazy makes Zenject create these popups when the container is built rather than on
            // first injection.
            Container.BindInterfacesAndSelfTo<Popup>().FromComponentInNewPrefabResource("Prefabs/Popups/Popup")
                            .UnderTransform(FindRoot).AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<RewardPopup>().FromComponentInNewPrefabResource("Prefabs/Popups/RewardPopup")
                            .UnderTransform(FindRoot).AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<AchievementPopup>().FromComponentInNewPrefabResource("Prefabs/Popups/AchievementPopup")
                            .UnderTransform(FindRoot).AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<NeedCoinsWatcherPopupOpener>().AsSingle().NonLazy();

            Container.BindInterfacesAndSelfTo<RateWindow.Helper>().AsSingle().NonLazy();

            Container.BindFactory<AchievementItem, AchievementItem.Factory>().FromComponentInNewPrefabResource("Prefabs/AchievementItem");

            // The input blocker is a child of the project context, which installs this installer.
            Container.Bind<GameObject>().WithId("Blocker").FromInstance(ProjectContext.Instance.transform.Find("Blocker").gameObject);
            // Resource, Mail and SpriteCollection keep their dependencies in static fields.
            Container.Bind<Resource>().AsSingle().NonLazy();
            Container.Bind<Mail>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<SpriteCollection>().FromResource("SpriteCollection").AsSingle();
        }
#endregion

        Transform FindRoot(InjectContext context)
        {
            // The ?? assignment calls TaggedView.Get only while _root is null; later calls return
            // the cached transform.
            return _root ?? (_root = TaggedView.Get("WindowsRoot").transform);
        }

        Dictionary<Type, GameObject> GetAllWindows()
        {
            // ToDictionary throws ArgumentException if two prefabs carry the same Window type, so
            // each window class can appear in only one prefab here.
            return Resources.LoadAll("Prefabs/Windows")
                            .Where(file => file.As<GameObject>().With(o => o.GetComponent<Window>()) != null)
                            .Select(file => file.As<GameObject>())
                            .ToDictionary(gameObject => gameObject.GetComponent<Window>().GetType(), gameObject => gameObject);
        }
    }
}
