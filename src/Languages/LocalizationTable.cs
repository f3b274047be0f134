using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValviNia.Languages
{
	/// <summary>
	/// Asset holding one row of texts per item.
	/// </summary>
	public class LocalizationTable : ScriptableObject
	{
		[Serializable]
		public class Row
		{
			public LocalizationItem Item;
			public string En;
			public string Ru;
			public string Jp;
		}

		public List<Row> Rows = new List<Row>();
	}
}
