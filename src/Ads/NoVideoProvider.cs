/*
 * Ad provider that never has anything to show: it is never available or ready, and every Show
 * reports false.
 */
namespace ValviNia.Ads
{
	using System;
	using Extensions;

	public class NoVideoProvider : IAdProvider
	{
		public bool Ready { get { return false; } }
		public string Name { get { return string.Empty; } }
		public bool Available { get { return false; } }

		public event Action OnReady;
		
		public void Show(Action<bool> callback)
		{
			callback.InvokeNotNull(false);
		}
	}
}
