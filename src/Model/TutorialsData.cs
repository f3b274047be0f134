using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ValviNia.Model
{
	public class TutorialsData : Observable
	{
		/// <summary>
		/// The types of the tutorial steps passed. Replaced on load, not added to.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public List<Type> StepsPassed { get; set; } = new List<Type>();

		[IgnoreChangeCheck]
		private Type[] _stepsChecked = new Type[0];

		/// <summary>
		/// The list is compared by reference only, so what it holds is compared with a copy.
		/// </summary>
		public new bool AnythingChanged()
		{
			var listChanged = !_stepsChecked.SequenceEqual(StepsPassed);
			_stepsChecked = StepsPassed.ToArray();
			return base.AnythingChanged() | listChanged;
		}
	}
}
