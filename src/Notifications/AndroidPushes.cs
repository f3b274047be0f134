/*
 * Schedules and clears local notifications on Android through a Java plugin object, which is
 * looked up once and cached. Each public call catches and logs plugin exceptions and then still
 * runs the base implementation.
 */
using System;
using ValviNia.Preloader;
using UnityEngine;

namespace ValviNia.Notifications
{
	public class AndroidPushes : Pushes
	{
		private AndroidJavaObject _pushwoosh;

		public override void SendOneShotNotification(int timeinSecond, string title, string message)
		{
			try
			{
				GetNotificationPlugin();
				// Only the message and the delay reach the plugin; the title is not passed.
				_pushwoosh.Call("scheduleLocalNotification", message, timeinSecond);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			base.SendOneShotNotification(timeinSecond, title, message);
		}

		public override void SendOneShotNotification(int timeinSecond, string title, string message, int badgeNumber)
		{
			try
			{
				GetNotificationPlugin();
				// Neither the title nor badgeNumber reaches the plugin; this overload schedules
				// the same call as the three-argument one.
				_pushwoosh.Call("scheduleLocalNotification", message, timeinSecond);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			base.SendOneShotNotification(timeinSecond, title, message, badgeNumber);
		}

		public override void CancelAllNotifications()
		{
			try
			{
				GetNotificationPlugin();
				_pushwoosh.Call("clearLocalNotifications");
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			base.CancelAllNotifications();
		}

		private void GetNotificationPlugin()
		{
			try
			{
				// After the first successful lookup, the object is reused. If the lookup fails,
				// the field stays null, and the caller's Call then throws inside the caller's own
				// try, where it is logged.
				if (_pushwoosh != null)
				{
					return;
				}
				using (var proxy = new AndroidJavaClass("com.arellomobile.android.push.PushwooshProxy"))
				{
					_pushwoosh = proxy.CallStatic<AndroidJavaObject>("instance");
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
