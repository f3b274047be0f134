using System.Collections.Generic;
using UnityEngine;

namespace ValviNia.ViewsTagging
{
	// Registers ahead of the scene context, whose bindings look the views up.
	[DefaultExecutionOrder(-10000)]
	public class TaggedView : MonoBehaviour
	{
		/// <summary>
		/// Static registry keyed by Tag; a later Awake with the same tag replaces the earlier view.
		/// </summary>
		private static Dictionary<string, TaggedView> _registered = new Dictionary<string, TaggedView>();
		
		[UnityEngine.SerializeField] public string Tag;
		
		public static TaggedView Get(string id)
		{
			// Throws KeyNotFoundException for a tag that has not been registered.
			return _registered[id];
		}

		public static T Get<T>(string id)
		{
			return Get(id).GetComponent<T>();
		}

		private void Awake()
		{
			_registered[Tag] = this;
		}
	}
}
