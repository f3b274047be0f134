/*
 * iOS notification service whose overrides only call the base Pushes methods, and those do
 * nothing.
 */
using UnityEngine;
using Zenject;

namespace ValviNia.Notifications
{
    public class IOSPushes : Pushes, IInitializable
    {
        public override void SendOneShotNotification(int timeinSecond, string title, string message)
        {
            base.SendOneShotNotification(timeinSecond, title, message);
        }

        public override void SendOneShotNotification(int timeinSecond, string title, string message, int badgeNumber)
        {
            base.SendOneShotNotification(timeinSecond, title, message, badgeNumber);
        }

        public override void CancelAllNotifications()
        {
            base.CancelAllNotifications();
        }

        /// <summary>
        /// The container calls this at startup because the class is IInitializable; the body is
        /// empty.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
