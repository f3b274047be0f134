/*
 * Sets up AppsFlyer tracking when the container initializes, using the app's bundle identifier as
 * its ID and naming the callbacks object by string.
 */
namespace ValviNia {
	using UnityEngine;
	using Zenject;

	public class AppsFlyerInitializer : IInitializable {
		public void Initialize () {
			AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
			AppsFlyer.setAppID (Application.identifier);
			AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
		}
	}
}
