// Stand-in for the Facebook SDK for Unity (Facebook.Unity): nobody is logged in; a login request reports
// at once that it was cancelled (no error, no access token).
using System.Collections.Generic;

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
		public string TokenString { get; private set; }
	}

	public static class FB
	{
		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (callback != null)
				callback(new CancelledLogin());
		}

		private class CancelledLogin : ILoginResult
		{
			public string Error
			{
				get { return null; }
			}

			public AccessToken AccessToken
			{
				get { return null; }
			}
		}
	}
}
