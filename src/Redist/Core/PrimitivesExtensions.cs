using System;

namespace Redist.Core
{
	/// <summary>
	/// Fractions are rounded to the nearest integer, halves to the even one (as Math.Round does).
	/// </summary>
	public static class PrimitivesExtensions
	{
		public static int ToInt(this int value)
		{
			return value;
		}

		public static int ToInt(this long value)
		{
			return (int) value;
		}

		public static int ToInt(this float value)
		{
			return (int) Math.Round(value);
		}

		public static int ToInt(this double value)
		{
			return (int) Math.Round(value);
		}

		/// <summary>
		/// The underlying number of the member, e.g. Language.None gives -1.
		/// </summary>
		public static int ToInt(this Enum value)
		{
			return Convert.ToInt32(value);
		}
	}
}
