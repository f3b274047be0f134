/*
 * Asset that maps enum values to sprites. Initialize publishes the asset as the static instance
 * and groups the serialized items by enum type name into ID-keyed dictionaries. The static Get
 * looks a value up by its type's full name and integer value, so it must only be called after
 * Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using Object = UnityEngine.Object;
using UnityEngine;

namespace ValviNia.Sprites
{
	[Serializable]
	public class CollectionItem
	{
		public string EnumType;

		public Sprite Sprite;

		public int ID;
	}

	public class SpriteCollection :
		ScriptableObject,
		IInitializable
	{
		private static SpriteCollection _instance;

		public List<CollectionItem> Sprites = new List<CollectionItem>();
		public List<string> UsedEnums = new List<string>();

		private readonly Dictionary<string, Dictionary<int, Sprite>> _collection =
			new Dictionary<string, Dictionary<int, Sprite>>();

		public static Sprite Get<TEnum>(TEnum type) where TEnum : struct, IConvertible
		{
			return _instance.GetInternal(type);
		}

		public void Initialize()
		{
			_instance = this;

			Init();
		}

		private void Init()
		{
			// Only types listed in UsedEnums get a dictionary, and ToDictionary throws if two
			// items of one type share an ID.
			foreach (var key in UsedEnums)
				_collection[key] =
					this.Sprites.Where(x => x.EnumType == key)
						.ToDictionary(x => x.ID, x => x.Sprite);
		}

		private Sprite GetInternal<TEnum>(TEnum type) where TEnum : struct, IConvertible
		{
			if (!UsedEnums.Contains(typeof(TEnum).FullName))
				return null;

			// For example, a value converting to 3 reads ID 3, and an ID with no item throws
			// KeyNotFoundException.
			return _collection[typeof(TEnum).FullName][Convert.ToInt32(type)];
		}
	}
}
