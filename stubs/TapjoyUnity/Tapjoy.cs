// Stand-in for the Tapjoy SDK (TapjoyUnity, rewarded video ads). Connect succeeds while the device is
// online (Application.internetReachability) and raises OnConnectSuccess at once; a placement's content is
// ready once requested while connected and online; showing it plays the video through at once
// (OnVideoStart, then OnVideoComplete).
using System;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		internal static bool Connected;

		public static event Action OnConnectSuccess;

		public static void Connect(string sdkKey)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
				return;

			Connected = true;
			if (OnConnectSuccess != null)
				OnConnectSuccess();
		}
	}

	public class TJPlacement
	{
		private bool _contentReady;

		private TJPlacement()
		{
		}

		public static event Action<TJPlacement> OnVideoStart;
		public static event Action<TJPlacement> OnVideoComplete;
		public static event Action<TJPlacement, string> OnVideoError;

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement();
		}

		public void RequestContent()
		{
			_contentReady = Tapjoy.Connected && Application.internetReachability != NetworkReachability.NotReachable;
		}

		public bool IsContentAvailable()
		{
			return _contentReady;
		}

		// The shown content is used up; a new request makes the next one ready.
		public void ShowContent()
		{
			if (!_contentReady)
			{
				if (OnVideoError != null)
					OnVideoError(this, "No content available");
				return;
			}

			_contentReady = false;
			if (OnVideoStart != null)
				OnVideoStart(this);
			if (OnVideoComplete != null)
				OnVideoComplete(this);
		}
	}
}
