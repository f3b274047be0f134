// Stand-in for the Facebook SDK for Unity (Facebook.Unity): one local player signs in whenever the device
// is online (Application.internetReachability); the Graph API's profile request (/me) is answered in
// process, registered with WWW for the Graph host.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public interface ILoginResult
	{
		string Error { get; }
		AccessToken AccessToken { get; }
	}

	public class AccessToken
	{
		public string TokenString { get; internal set; }
	}

	public static class FB
	{
		private const string GRAPH_HOST = "graph.facebook.com";
		private const string TOKEN = "local-access-token";

		public static bool IsLoggedIn { get; private set; }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IsLoggedIn = Application.internetReachability != NetworkReachability.NotReachable;
			WWW.RegisterHandler(GRAPH_HOST, (url, body) => new JObject
			{
				["id"] = "fb0000000001",
				["name"] = "Local Player",
				["first_name"] = "Local",
				["last_name"] = "Player"
			}.ToString());
			if (callback != null)
				callback(new LoginResult { AccessToken = IsLoggedIn ? new AccessToken { TokenString = TOKEN } : null });
		}

		private class LoginResult : ILoginResult
		{
			public string Error { get; set; }

			public AccessToken AccessToken { get; set; }
		}
	}
}
