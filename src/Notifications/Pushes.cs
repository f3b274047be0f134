/*
 * Base notification service whose methods do nothing. Platform subclasses override them, and other
 * platforms use it as it is.
 */
namespace ValviNia.Notifications
{
	public class Pushes
	{

		public virtual void SendOneShotNotification(int timeinSecond, string title, string message)
		{
		}
		
		public virtual void SendOneShotNotification(int timeinSecond, string title, string message, int badgeNumber)
		{
		}

		public virtual void CancelAllNotifications()
		{
		}
	}
}
