/*
 * Sets up the project-wide dependency container: frame rate, managers copied into every
 * subcontainer, the player model, services, analytics, UI, purchases, config, ads and
 * notifications. Most areas are bound through their own installers. Bindings marked NonLazy are
 * created when the container starts, not on first request.
 */
using System.Linq;
using ValviNia.Analytics;
using ValviNia.Configurations;
using ValviNia.Extensions.Zenject;
using ValviNia.Languages;
using ValviNia.ServerCommunications;
using ValviNia.Signals;
using ValviNia.Support;
using ValviNia.Tools;
using ValviNia.Model;
using ValviNia.Social;
using UnityEngine;
using Zenject;

namespace ValviNia
{
	public class ProjectInstaller : MonoInstaller<ProjectInstaller>
	{
		public override void InstallBindings()
		{
			// Requests up to 180 frames per second; the platform and vsync still limit the real
			// rate.
			Application.targetFrameRate = 180;

			// CopyIntoAllSubContainers gives each subcontainer its own instance of these managers.
			Container.Bind<PlatformDependentInitializer>().ToSelf().AsSingle().CopyIntoAllSubContainers();
			Container.Bind<IInitializable>().To<PlatformDependentInitializer>().AsSingle().CopyIntoAllSubContainers();
			// Order -10 runs ReInjectableManager before initializables with the default order of
			// 0.
			Container.BindExecutionOrder<ReInjectableManager>(-10);
			Container.BindInterfacesAndSelfTo<ReInjectableManager>().AsSingle().CopyIntoAllSubContainers();
			// The highest execution order runs each container's late initializables after its
			// other initializables.
			Container.BindExecutionOrder<LateInitializableManager>(int.MaxValue);
			Container.BindInterfacesAndSelfTo<LateInitializableManager>().AsSingle().CopyIntoAllSubContainers();
			// Rebind replaces any existing IInstantiator binding, so instantiation goes through
			// this container.
			Container.Rebind<IInstantiator>().FromInstance(Container).AsSingle();
			// The lookup includes inactive objects, which matters because the preloader
			// deactivates itself at start; FirstOrDefault yields null if none exists.
			Container.Bind<Preloader.Preloader>().FromMethod(context => Resources
				.FindObjectsOfTypeAll<Preloader.Preloader>().FirstOrDefault()).AsSingle();
			Container.BindInterfacesAndSelfTo<Internet>().AsSingle().NonLazy();
			// Order 1000 initializes Internet after initializables with lower orders.
			Container.BindExecutionOrder<Internet>(1000);
			// DeviceIdBridge gets a new game object at startup, named so it can be found in the
			// scene.
			Container.Bind<DeviceIdBridge>().FromNewComponentOnNewGameObject().WithGameObjectName("DeviceIdBridge").AsSingle().NonLazy();
			Container.BindInterfacesAndSelfTo<DeviceInfo>().AsSingle().NonLazy();
			Achievements.Installer.Install(Container);
			Container.BindInterfacesAndSelfTo<AchievementsWatcher>().AsSingle().NonLazy();
			Model.Installer.Install(Container);
			Counters.Installer.Install(Container);
			Analytics.Installer.Install(Container);
			Social.Installer.Install(Container);
			ServerCommunications.Installer.Install(Container);
			
			Container.BindInterfacesAndSelfTo<Settings>().AsSingle();
			Container.BindInterfacesAndSelfTo<MetaCat.PawsWatcher>().AsSingle();

			Languages.Installer.Install(Container);
			SoundFX.Installer.Install(Container);
			ValviNia.Signals.Installer.Install(Container);
			ComponentsInstaller.Install(Container);
			UI.Windows.Installer.Install(Container);
			Container.Bind<IAPs.IIAPService>().To<AppStore.StoreService>().AsSingle();
			Container.BindInterfacesAndSelfTo<IAPs.DefaultShop>().AsSingle();
			Container.BindInterfacesAndSelfTo<IAPs.PurchaseDelivery>().AsSingle();
			
			// Config is loaded from a Resources asset named Config.
			Container.Bind<Config>().FromResource("Config").AsSingle();
			// MonoView is created on its own game object at startup, so its Unity callbacks fire
			// from the start.
			Container.Bind<MonoView>().ToSelf().FromNewComponentOnNewGameObject().WithGameObjectName("MonoView").AsSingle().NonLazy();
			Tools.Installer.Install(Container);
			Ads.Installer.Install(Container);
			Notifications.Installer.Install(Container);
		}
	}
}
