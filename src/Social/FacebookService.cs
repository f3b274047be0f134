/*
 * Implements ISocialService on the Facebook Unity SDK. Login runs the SDK login, keeps the access
 * token, then fetches the player's profile from the Graph API /me endpoint and stores it in
 * Profile. The profile request is a plain GET URL built by PrepareRequest and polled in a
 * coroutine for up to 15 seconds. Login reports true only after the profile fetch succeeds, so
 * Profile is set whenever the callback gets true. Initialize does no work and calls back at once.
 */
using System;
using System.Collections;
using System.Text;
using ValviNia.Extensions;
using ValviNia.Model.Legacy.JSON;
using UnityEngine;
using Facebook.Unity;

namespace ValviNia.Social
{
	public class FacebookService : ISocialService
	{
		#region Properties

		public SocialProfile Profile { get; private set; }

		public bool Logined
		{
			get { return FB.IsLoggedIn; }
		}

		#endregion
		#region Constants

		private const string FBAPI = "https://graph.facebook.com/v2.6";
		private const string PROFILE_FORMAT = "name,picture.width(100).height(100),first_name,last_name,gender,location,birthday,age_range";

		private const double TIMEOUT = 15.0;
		#endregion
		#region Members

		private string _token;

		#endregion
		#region Methods

		public void Initialize(Action callback)
		{
			callback.InvokeNotNull();
		}

		public void Login(Action<bool> callback)
		{
			// A login that returns no error but leaves FB.IsLoggedIn false is also reported as
			// false.
			FB.LogInWithReadPermissions(null, result =>
			{
				if (!String.IsNullOrEmpty(result.Error))
				{
					Debug.LogError(result.Error);
					callback.InvokeNotNull(false);
					return;
				}

				if (!FB.IsLoggedIn)
				{
					callback.InvokeNotNull(false);
					return;
				}

				_token = result.AccessToken.TokenString;
				GetProfile(callback);
			});
		}

		private void GetProfile(Action<bool> callback)
		{
			var request = PrepareRequest("/me",
				new[]
				{
					"fields", PROFILE_FORMAT,
					"access_token", _token
				});

			// The logged URL is built without the access_token pair, so the token does not appear
			// in the log.
			Debug.Log(PrepareRequest("/me", "fields", PROFILE_FORMAT));
			StartWebRequest(request, (success, response) => OnGotProfile(success, response, callback));
		}

		private void OnGotProfile(bool success, string response, Action<bool> callback)
		{
			if (success)
			{
				Profile = SocialProfile.FromFacebook(new JSON(response));
			}

			callback.InvokeNotNull(success);
		}

		private void StartWebRequest(string request, Action<bool, string> callback)
		{
			RequestCoroutine(request, callback).Start();
		}

		private IEnumerator RequestCoroutine(string request, Action<bool, string> callback)
		{
			var timer = 0f;
			var www = new WWW(request);

			while (timer < TIMEOUT && !www.isDone)
			{
				timer += 0.3f;
				yield return new WaitForSeconds(0.3f);
			}

			if (www.isDone && String.IsNullOrEmpty(www.error))
			{
				callback.InvokeNotNull(true, www.text);
				www.Dispose();
				yield break;
			}

			callback.InvokeNotNull(false, www.error);
			www.Dispose();
		}

		private string PrepareRequest(string query, params string[] args)
		{
			var builder = new StringBuilder();
			builder.Append(FBAPI);
			builder.AppendFormat("{0}?", query);

			if (args == null) return builder.ToString().Trim('&');

			for (var i = 0; i < args.Length; i++)
			{
				// Arguments are name and value pairs, and the ++i consumes the value, so an odd
				// count throws. For example, fields=x and access_token=t give
				// "/me?fields=x&access_token=t&", and Trim removes the trailing ampersand.
				builder.AppendFormat("{0}={1}&", args[i], args[++i]);
			}

			return builder.ToString().Trim('&');
		}

		#endregion
	}
}
