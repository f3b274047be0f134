using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ValviNia.Model
{
	public class CatData : Observable
	{
		/// <summary>
		/// The MessId numbers of the messes in the room. Replaced on load, not added to.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public List<int> MessUsed { get; set; } = new List<int>();

		/// <summary>
		/// Starts at the first start, so a new player finds the room clean.
		/// </summary>
		public DateTime LastMessCheck { get; set; } = DateTime.Today;

		[IgnoreChangeCheck]
		private int[] _messUsedChecked = new int[0];

		/// <summary>
		/// The list is compared by reference only, so what it holds is compared with a copy.
		/// </summary>
		public new bool AnythingChanged()
		{
			var listChanged = !_messUsedChecked.SequenceEqual(MessUsed);
			_messUsedChecked = MessUsed.ToArray();
			return base.AnythingChanged() | listChanged;
		}
	}
}
