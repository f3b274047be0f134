// Stand-in for the ModestTree helpers that ship with Zenject (type and LINQ extensions used by src/ and src/Zenject).
using System;
using System.Collections.Generic;

namespace ModestTree
{
	public static class TypeExtensions
	{
		// True when a is assignable to b and is not b itself.
		public static bool DerivesFrom(this Type a, Type b)
		{
			return a != b && b.IsAssignableFrom(a);
		}

		public static bool DerivesFromOrEqual(this Type a, Type b)
		{
			return a == b || b.IsAssignableFrom(a);
		}

		// default(T) for a runtime type: null for reference types, a zeroed value otherwise.
		public static object GetDefaultValue(this Type type)
		{
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
	}

	public static class LinqExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> first, Action<T> action)
		{
			foreach (T item in first)
			{
				action(item);
			}
		}
	}
}
