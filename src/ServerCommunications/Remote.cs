/*
 * Sends JSON messages to a game server one at a time, posting each with WWW and polling it through
 * Tick against a 30-second limit. Before any non-auth message goes out, it makes sure the player
 * is authenticated. The first send waits for a platform login if needed, then sends an AuthMessage
 * whose reply supplies the session id stamped on later messages. Sends made while authentication
 * runs wait on OnAuthEvent and are replayed when it fires. All state is static and shared, so
 * Remote must be constructed before ServerUrl, CreateMessage or Send is used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ValviNia.Configurations;
using ValviNia.Extensions;
using ValviNia.Model.Legacy.JSON;
using ValviNia.ServerCommunications.Messages;
using ValviNia.Social;
using Redist.Core;
using UnityEngine;
using Zenject;


namespace ValviNia.ServerCommunications
{
	public class Remote : ITickable
	{
		public enum AuthState
		{
			NeverTried,
			Authenticated,
			Unauthenticated,
			InProgress
		}

		/// <summary>
		/// This class only starts authentication from NeverTried, so once it sets Unauthenticated
		/// every later Send fails at once with an empty result.
		/// </summary>
		public static AuthState Auth = AuthState.NeverTried;
		public const string TIMEOUT_RESPONSE = "timeout";
		public const string NOINTERNET_RESPONSE = "nonet";
		public const string HTTP_ERROR_RESPONSE = "server-error";

		private static IInstantiator _instantiator;
		private static Config _config;

		/// <summary>
		/// Fallback addresses by platform and build, used only when the config's ServerUrl is
		/// empty; a pair missing from the table makes ServerUrl throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<Config.Platform, Dictionary<Config.Build, string>> _serverUrls = new Dictionary<Config.Platform, Dictionary<Config.Build, string>>()
		{
			{
				Config.Platform.GameRoomFree,
				new Dictionary<Config.Build, string>()
				{
					{ Config.Build.Release, "http://lite-server.example" },
					{ Config.Build.Test, "http://lite-server.example" }
				}
			},
			{
				Config.Platform.GameRoomPaid,
				new Dictionary<Config.Build, string>()
				{
					{ Config.Build.Release, "http://full-server.example" },
					{ Config.Build.Test, "http://full-server.example" }
				}
			}
		};

		/// <summary>
		/// WWW stays null until SendNext actually posts the message, for example when it fails for
		/// lack of network.
		/// </summary>
		private class Request
		{
			public WWW WWW;
			public string Message;
			public Action<bool, string> Callback;

			public Request(string message, Action<bool, string> callback)
			{
				Message = message;
				Callback = callback;
			}
		}

		private static Request _current;
		private static readonly Queue<Request> _requests = new Queue<Request>();
		/// <summary>
		/// Seconds left for the request in flight; zero or less means nothing is pending and Tick
		/// returns at once.
		/// </summary>
		private static double _timer;
		/// <summary>
		/// Zero until an auth reply is parsed; while zero, Send throws for anything but an auth
		/// message.
		/// </summary>
		private static int _session;
		/// <summary>
		/// Holds the authentication caller's callback while waiting for the platform login event.
		/// </summary>
		private static Action<bool> _callback;

		public static event Action<bool> OnAuthEvent;

		public Remote(IInstantiator instantiator, Config config)
		{
			_instantiator = instantiator;
			_config = config;
		}

		public static string ServerUrl
		{
			get
			{
				return string.IsNullOrEmpty(_config.ServerUrl)
					? _serverUrls[_config.SelectedPlatform][_config.SelectedBuild]
					: _config.ServerUrl;
			}
		}

		public static void Send<T>(Action<bool, string> callback)
			where T : Message
		{
			// Unauthenticated fails at once, NeverTried authenticates and then retries this same
			// call, and InProgress defers. The auth message itself skips the wait because
			// Authenticate sets InProgress before sending it.
			if (Auth == AuthState.Unauthenticated)
			{
				callback.InvokeNotNull(false, string.Empty);
				return;
			}

			if (Auth == AuthState.NeverTried)
			{
				Authenticate((success)=>
				{
					if (success)
					{
						Send<T>(callback);
					}
					else
					{
						callback.InvokeNotNull(false, "LOGIN ERROR");
					}
				});
				return;
			}

			if (Auth == AuthState.InProgress && typeof(T) != typeof(AuthMessage))
			{
				// The deferred send runs when OnAuth raises the event, with either outcome.
				OnAuthEvent += (success) =>
				{
					if (success)
					{
						Send<T>(callback);
					}
					else
					{
						callback.InvokeNotNull(false, "LOGIN ERROR");
					}
				};

				return;
			}
				
			Send(CreateMessage<T>(), callback);
		}

		public static void Send(Message message, Action<bool, string> callback)
		{
			if (Auth == AuthState.Unauthenticated)
			{
				callback.InvokeNotNull(false, string.Empty);
				return;
			}

			if (Auth == AuthState.NeverTried)
			{
				Authenticate(success =>
				{
					if (success)
					{
						Send(message, callback);
					}
					else
					{
						callback.InvokeNotNull(false, "LOGIN ERROR");
					}
				});

				return;
			}

			if (Auth == AuthState.InProgress && message.GetType() != typeof(AuthMessage))
			{
				OnAuthEvent += (success) =>
                {
					if (success)
					{
						Send(message, callback);
					}
					else
					{
						callback.InvokeNotNull(false, "LOGIN ERROR");
					}
				};

				return;
			}

			// A non-auth message cannot go out without a session.
			if (_session == 0 && message.As<AuthMessage>() == null)
			{
				throw new ArgumentException();
			}

			// A message made before the sign-in goes out with the player and session known now.
			message.Ppid = SocialPlatform.Profile.With(p => p.Id);
			message.Session = _session;
			// SendNext starts this request only if nothing else is in flight, so requests go out
			// strictly one at a time and in order.
			_requests.Enqueue(new Request(message.ToString(), callback));
			SendNext();
		}

		public static T CreateMessage<T>() where T : Message
		{
			T message = _instantiator.Instantiate<T>();
			message.Ppid = SocialPlatform.Profile.With(p => p.Id);
			message.Session = _session;

			return message;
		}

		/// <summary>
		/// Counts the timer down while the WWW is pending and fails with "timeout" when it reaches
		/// zero. At 60 frames a second that is about 1800 frames. A finished request fails on a
		/// transport error or a body whose "success" is not true.
		/// </summary>
		public void Tick()
		{
			if (_timer <= 0f) return;

			if (!_current.WWW.isDone)
			{
				if ((_timer -= Time.deltaTime) <= 0f)
				{
					OnFail(_current, TIMEOUT_RESPONSE);
				}
				return;
			}

			if (!string.IsNullOrEmpty(_current.WWW.error))
			{
				OnFail(_current, _current.WWW.error);
				return;
			}

			var result = new JSON(_current.WWW.text);

			if (!result.ToBoolean("success"))
			{
				OnFail(_current, _current.WWW.text);
				return;
			}
			OnSuccess(_current);
		}

		private static void OnAuth(bool success, string result)
		{
			Auth = success ? AuthState.Authenticated : AuthState.Unauthenticated;

			if (!success)
			{
				Debug.LogError(result);
			}
			else
			{
				// The session is read from data.player.session in the auth reply.
				_session = new JSON(result)
					.ToJSON("data")
					.ToJSON("player")
					.ToInt("session");
			}

			// Fires for both outcomes so deferred sends either retry or report LOGIN ERROR.
			OnAuthEvent.InvokeNotNull(success);
		}

		private static void Authenticate(Action<bool> callback)
		{
			// Set first so sends made while waiting for login or the auth reply are deferred
			// instead of starting a second authentication.
			Auth = AuthState.InProgress;

			if (!SocialPlatform.Logined)
			{
				_callback = callback;
				// OnPlatformLogin unsubscribes itself, so it handles one login result.
				SocialPlatform.OnLogin += OnPlatformLogin;
				return;
			}

			SendAuthMessage(callback);
		}

		private static void SendAuthMessage(Action<bool> callback)
		{
			// OnAuth updates the state and session before the caller's callback, so a retried Send
			// sees Authenticated and the new session.
			Send<AuthMessage>((success, result) =>
			{
				OnAuth(success, result);
				callback.InvokeNotNull(success);
			});
		}

		private static void OnPlatformLogin(bool success)
		{
			SocialPlatform.OnLogin -= OnPlatformLogin;

			if (success)
			{
				SendAuthMessage(_callback);
			}
			else
			{
				OnAuth(false, "LOGIN ERROR");
				_callback.InvokeNotNull(false);
				_callback = null;
			}
		}

		private static void SendNext()
		{
			if (_current != null) return;

			if (_requests.Count == 0) return;

			_current = _requests.Dequeue();

			// Without network no WWW is made, and OnFail moves on, so a queued backlog drains with
			// "nonet" failures.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				OnFail(_current, NOINTERNET_RESPONSE);
				return;
			}

			Debug.Log("Sending " + _current.Message);
			_timer = 30.0;
			// Passing a body makes WWW send a POST.
			_current.WWW = new WWW(ServerUrl,
				Encoding.UTF8.GetBytes(_current.Message));
		}

		private static void OnSuccess(Request current)
		{
			_timer = 0f;
			Debug.Log("SUCCESS\n" + current.WWW.text);

			current.Callback.InvokeNotNull(true, current.WWW.text);

			// The callback runs while _current is still set, so a Send made inside it only
			// enqueues. CloseCurrent must come before SendNext, which does nothing while _current
			// is set.
			CloseCurrent();
			SendNext();
		}

		private static void OnFail(Request current, string error)
		{
			_timer = 0f;
			Debug.LogError(error);

			current.Callback.InvokeNotNull(false, error);

			CloseCurrent();
			SendNext();
		}

		private static void CloseCurrent()
		{
			_current.WWW?.Dispose();
			_current = null;
		}
	}
}
