/*
 * Unity component that wraps an Android Java helper for device ids, falling back to Unity's own
 * device identifier when the Java side fails or returns nothing.
 */
using UnityEngine;
using System;

namespace ValviNia.Support
{
	public class DeviceIdBridge : MonoBehaviour
	{
		private AndroidJavaObject _javaObject;
		private Action<string> _callback;

		public void Initialize()
		{
			try
			{
				_javaObject = new AndroidJavaObject("com.brileren.plugins.UnityIdBridge");
				// Passes this GameObject's name and the name of GetIDCallback. Any exception is
				// swallowed, leaving _javaObject null if construction failed.
				_javaObject.Call("Init", new object[] {"DeviceIdBridge", "GetIDCallback"});
			}
			catch
			{
			}
		}

		public void Getidfv_gadid(Action<string> callback)
		{
			try
			{
				_callback = callback;
				// The id arrives later through GetIDCallback, and if this call throws, the
				// callback gets the Unity identifier at once.
				_javaObject.Call("TakeId");
			}
			catch
			{
				callback?.Invoke(SystemInfo.deviceUniqueIdentifier);
			}
		}

		public void GetIDCallback(string id)
		{
			if (_callback != null)
			{
				if (!string.IsNullOrEmpty(id))
					_callback.Invoke(id);
				else
					_callback.Invoke(SystemInfo.deviceUniqueIdentifier);
			}
		}

		public void Dispose()
		{
			_javaObject?.Dispose();
		}

		public string GetAndroidID()
		{
			try
			{
				return _javaObject.Call<string>("GetAndroidID");
			}
			catch
			{
				return string.Empty;
			}
		}
	}
}
