/*
 * Schedules local notifications when the app pauses and cancels all of them when it resumes. On
 * pause it sends a lives-refill notice if lives are below the maximum. It then sends reminders at
 * fixed day offsets, each with a randomly picked text, and skips any whose delivery time falls at
 * night.
 */
using System;
using ValviNia.Counters;
using ValviNia.Languages;
using ValviNia.Preloader;
using ValviNia.Signals;
using Zenject;

namespace ValviNia.Notifications
{
	public class Notificator : IInitializable, IDisposable
	{
		private const int SECONDS_IN_DAY = 60 * 60 * 24;

		private readonly Pushes _pushes;
		private readonly ApplicationPause _applicationPause;
		private readonly LivesCooldownCounter _livesCooldownCounter;

		public Notificator(ApplicationPause applicationPause, Pushes pushes, LivesCooldownCounter livesCooldownCounter)
		{
			_applicationPause = applicationPause;
			_pushes = pushes;
			_livesCooldownCounter = livesCooldownCounter;
		}

		public void Initialize()
		{
			_applicationPause.Listen(OnPause);
		}

		public void Dispose()
		{
			_applicationPause.Unlisten(OnPause);
		}

		private void OnPause(bool pause)
		{
			if (pause == false)
			{
				_pushes.CancelAllNotifications();
			}
			else
			{
				SendNotifications();
			}
		}

		private void SendNotifications()
		{
			var noLifes = SendLivesNotification();
			LocalizationItem[] localizationItems =
			{
				LocalizationItem.LocalPush1,
				LocalizationItem.LocalPush2,
				LocalizationItem.LocalPush3,
				LocalizationItem.LocalPush4
			};
			// When a lives notice was sent, the one-day reminder is dropped, which leaves seven
			// offsets instead of eight.
			var days = noLifes ? new[] {2, 5, 7, 10, 14, 17, 21} : new[] {1, 2, 5, 7, 10, 14, 17, 21};
			foreach (var day in days)
			{
				// The int overload of UnityEngine.Random.Range excludes its maximum, so the index
				// runs from 0 to 3.
				CheckAndSendNotification(SECONDS_IN_DAY * day, Localization.GetText(localizationItems[UnityEngine.Random.Range(0, localizationItems.Length)]));
			}
		}

		private bool SendLivesNotification()
		{
			if (Resource.Get(Resource.Type.Lives) >= Constants.MAX_LIVES)
			{
				return false;
			}
			// The delay is the time until lives are fully refilled, as reported by the cooldown
			// counter.
			CheckAndSendNotification(_livesCooldownCounter.GetFullCooldown(), Localization.GetText(LocalizationItem.PushLives));
			return true;
		}

		private void CheckAndSendNotification(int span, string text)
		{
			var date = DateTime.Now.AddSeconds(span);
			// The delivery hour must be between 10 and 20. A time of 09:30 or 21:00 is skipped,
			// while 10:00 and 20:59 are sent.
			if (date.Hour <= 9 || date.Hour >= 21)
			{
				return;
			}
			_pushes.SendOneShotNotification(span, "ValviNia", text);
		}
	}
}
