/*
 * Detects changes in a model object by taking a snapshot of its instance field values through
 * reflection and comparing that snapshot with the current values. Fields marked JsonIgnore or
 * IgnoreChangeCheck are left out, and so are fields of delegate type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Redist.Core;
using ModestTree;

namespace ValviNia.Model
{
	public abstract class Observable
	{
		private readonly FieldInfo[] _affectedInfos;

		private Dictionary<FieldInfo, object> _cached;

		protected Observable()
		{
			// Field discovery runs once per object, and the first snapshot is taken right away, so
			// the first AnythingChanged call compares against construction-time values.
			_affectedInfos = GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Where(SuitsForCheck).ToArray();
			_cached = GetFieldsValues();
		}

		public bool AnythingChanged()
		{
			var actual = GetFieldsValues();
			// Each call also replaces the snapshot with the current values, so a change is
			// reported only once.
			var changed = _cached.Keys.Any(key => !_cached[key].With(c => c.Equals(actual[key])));
			_cached = actual;
			return changed;
		}

		public void MarkUnchanged()
		{
			_cached = GetFieldsValues();
			// Fields that hold nested Observable objects also get their own snapshot reset,
			// recursively down the tree.
			foreach (var pair in _cached.Where(c => c.Key.FieldType.DerivesFromOrEqual(typeof (Observable))))
			{
				pair.Value.As<Observable>().MarkUnchanged();
			}
		}

		protected Dictionary<FieldInfo, object> GetFieldsValues()
		{
			return _affectedInfos.ToDictionary(f => f, f => f.GetValue(this));
		}

		private static bool SuitsForCheck(FieldInfo f)
		{
			return f.GetCustomAttributes(typeof (JsonIgnoreAttribute), true).Length == 0 &&
				f.GetCustomAttributes(typeof (IgnoreChangeCheckAttribute), true).Length == 0 &&
				f.FieldType.DerivesFromOrEqual(typeof (Action)) == false;
		}
	}
}
