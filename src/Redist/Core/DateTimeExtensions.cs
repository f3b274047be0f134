using System;

namespace Redist.Core
{
	public static class DateTimeExtensions
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Seconds since 1970-01-01 UTC; a local or unspecified time is taken as local.
		/// </summary>
		public static double ToUnixTimeStamp(this DateTime time)
		{
			return (time.ToUniversalTime() - Epoch).TotalSeconds;
		}
	}
}
