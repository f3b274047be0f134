/*
 * Picks the notification service by runtime platform and binds it as Pushes. It then creates
 * Notificator eagerly, so it subscribes to pause events at startup.
 */
using Zenject;
using UnityEngine;

namespace ValviNia.Notifications
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					Container.BindInterfacesAndSelfTo<AndroidPushes>().AsSingle();
					Container.Bind<Pushes>().To<AndroidPushes>().AsSingle();
					break;

				case RuntimePlatform.IPhonePlayer:
					Container.BindInterfacesAndSelfTo<IOSPushes>().AsSingle();
					Container.Bind<Pushes>().To<IOSPushes>().AsSingle();
					break;

				default:
					// On other platforms, the base Pushes is used, and its methods do nothing.
					Container.BindInterfacesAndSelfTo<Pushes>().AsSingle();
					break;
			}
			Container.BindInterfacesAndSelfTo<Notificator>().AsSingle().NonLazy();
		}
	}
}
