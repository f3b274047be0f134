// Stand-in for the AppsFlyer SDK for Unity (global-namespace AppsFlyer, install tracking): does nothing.
public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
	}

	public static void setAppID(string appId)
	{
	}

	public static void init(string devKey, string callbackObject)
	{
	}
}
