using System.Collections.Generic;
using System.Linq;
using ValviNia.IAPs;
using Newtonsoft.Json;

namespace ValviNia.Model
{
	public class PurchasesData : Observable
	{
		public int SoftBuyCount { get; set; }

		public int TransactionsCount { get; set; }

		public bool StartPackBought { get; set; }

		/// <summary>
		/// Replaced on load, not added to.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public List<KeyValuePair<PurchaseId, PurchaseId>> ReasonsForAnalytics { get; set; } = new List<KeyValuePair<PurchaseId, PurchaseId>>();

		[IgnoreChangeCheck]
		private KeyValuePair<PurchaseId, PurchaseId>[] _reasonsChecked = new KeyValuePair<PurchaseId, PurchaseId>[0];

		/// <summary>
		/// The list is compared by reference only, so what it holds is compared with a copy.
		/// </summary>
		public new bool AnythingChanged()
		{
			var listChanged = !_reasonsChecked.SequenceEqual(ReasonsForAnalytics);
			_reasonsChecked = ReasonsForAnalytics.ToArray();
			return base.AnythingChanged() | listChanged;
		}
	}
}
