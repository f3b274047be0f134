// Stand-in for the AppsFlyer SDK for Unity (global-namespace AppsFlyer, install tracking): calls do nothing and are written to the log.
public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
		UnityEngine.Debug.Log("[appsflyer] setAppsFlyerKey(\"" + key + "\")");
	}

	public static void setAppID(string appId)
	{
		UnityEngine.Debug.Log("[appsflyer] setAppID(\"" + appId + "\")");
	}

	public static void init(string devKey, string callbackObject)
	{
		UnityEngine.Debug.Log("[appsflyer] init(\"" + devKey + "\", \"" + callbackObject + "\")");
	}
}
