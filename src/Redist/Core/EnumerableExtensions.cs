using System;
using System.Collections.Generic;
using System.Linq;

namespace Redist.Core
{
	public static class EnumerableExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (var item in source)
			{
				action(item);
			}
		}

		/// <summary>
		/// The index counts from 0 in enumeration order.
		/// </summary>
		public static void ForEach<T>(this IEnumerable<T> source, Action<T, int> action)
		{
			var index = 0;
			foreach (var item in source)
			{
				action(item, index++);
			}
		}

		/// <summary>
		/// Leaves out every element equal to the item; unlike Enumerable.Except, duplicates of
		/// other elements are kept.
		/// </summary>
		public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T item)
		{
			return source.Where(element => !EqualityComparer<T>.Default.Equals(element, item));
		}

		/// <summary>
		/// The first element is dequeued first.
		/// </summary>
		public static Queue<T> ToQueue<T>(this IEnumerable<T> source)
		{
			return new Queue<T>(source);
		}

		/// <summary>
		/// Elements are pushed in order, so the last one is popped first.
		/// </summary>
		public static Stack<T> ToStack<T>(this IEnumerable<T> source)
		{
			return new Stack<T>(source);
		}
	}
}
