using System;
using System.Linq;

namespace Redist.Core
{
	/// <summary>
	/// Null-safe chaining: each call on a null instance does nothing and gives the default value.
	/// </summary>
	public static class ObjectExtensions
	{
		/// <summary>
		/// A cast that gives null instead of throwing, so the result can be chained with With or
		/// IfNotNull.
		/// </summary>
		public static T As<T>(this object instance) where T : class
		{
			return instance as T;
		}

		/// <summary>
		/// Gives default(TResult) for a null instance: 0 for a number, an enum's zero member (for
		/// ItemColor that is Red, not None), so a nullable result is needed to tell null apart.
		/// </summary>
		public static TResult With<TInput, TResult>(this TInput instance, Func<TInput, TResult> evaluator) where TInput : class
		{
			if (instance == null)
			{
				return default(TResult);
			}
			return evaluator(instance);
		}

		public static void IfNotNull<T>(this T instance, Action<T> action) where T : class
		{
			if (instance == null)
			{
				return;
			}
			action(instance);
		}

		/// <summary>
		/// Like IfNotNull, but returns the instance so the chain can go on.
		/// </summary>
		public static T Do<T>(this T instance, Action<T> action) where T : class
		{
			if (instance == null)
			{
				return null;
			}
			action(instance);
			return instance;
		}

		public static bool IsOneOf<T>(this T value, params T[] values)
		{
			return values.Contains(value);
		}
	}
}
