/*
 * Binds the ad services: VideoAds as an eagerly created singleton, and TapjoyProvider as a
 * singleton under all its interfaces, which lets it be injected as IAdProvider.
 */
namespace ValviNia.Ads
{
	using UnityEngine;
	using Zenject;

	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo<VideoAds>().AsSingle().NonLazy();
			Container.BindInterfacesAndSelfTo<TapjoyProvider>().AsSingle();

			// Other platforms bind no key, so TapjoyProvider's optional sdkKey arrives as null and
			// becomes empty.
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					Container.BindInstance("YOUR_ANDROID_TAPJOY_SDK_KEY").WithId("sdkKey").AsSingle();
					break;
				case RuntimePlatform.IPhonePlayer:
					Container.BindInstance("YOUR_IOS_TAPJOY_SDK_KEY").WithId("sdkKey").AsSingle();
					break;
			}
		}
	}
}
