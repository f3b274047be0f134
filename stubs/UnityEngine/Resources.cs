// Stand-in for UnityEngine.Resources (assets read from JSON files), for Object.Instantiate's cloning and for the
// blank placeholders that stand in for references an asset or scene leaves unset (missing art).
//
// ---- Resources JSON format ----
// Resources.Load("Path/Name") reads <output>/Resources/Path/Name.json (src/Resources/Path/Name.json in the repo).
// A missing file gives null. Each path is read once and cached: every Load returns the same instance, as in Unity.
// LoadAll("Folder") loads every .json under the folder (subfolders too), ordered by path.
// The asset's name is the file name. A file holds one of two kinds:
// 1. An asset of a non-component UnityEngine.Object type (a ScriptableObject; also Sprite, AudioClip, Material):
//      {"type": "ValviNia.SoundFX.SoundDatabase",
//       "fields": {"MainTheme": "MainTheme", "Tracks": [{"Title": "ButtonClick", "ClipAsset": "click", "Volume": 0.5}]}}
// 2. A prefab: {"prefab": GameObject}, where a GameObject is
//      {"name": "Popup", "tag": "Untagged", "active": true,
//       "components": [{"type": "UnityEngine.RectTransform", "fields": {"sizeDelta": {"x": 600, "y": 400}}},
//                      {"type": "ValviNia.UI.Windows.Popup", "enabled": true,
//                       "fields": {"_title": {"ref": "Content/Title"}, "_icon": {"ref": "Icon", "component": "UnityEngine.UI.Image"},
//                                  "_item": {"asset": "Prefabs/AchievementItem"}}}],
//       "children": [{"name": "Content", "children": [{"name": "Title", "components": [{"type": "TMPro.TextMeshProUGUI"}]}]},
//                    {"name": "Icon", "components": [{"type": "UnityEngine.UI.Image"}]}]}
//    Defaults: "name" = the file name for the root, "GameObject" for a child; "tag" "Untagged"; "active" and "enabled" true.
//    Every object has its Transform; a "UnityEngine.Transform" or "UnityEngine.RectTransform" entry sets its values
//    (localPosition, localScale, localRotation, eulerAngles, sizeDelta, anchoredPosition). The components listed are
//    added as they are; [RequireComponent] types not listed are added after them.
// "fields" maps names to values. A name is a field (any access, inherited) or else a settable property.
//    Values: numbers, strings, true/false; an enum by name ("MainTheme", "A, B" for flags) or number; an array or
//    List as a JSON array; a struct or [Serializable] class as an object of its fields (Vector2 {"x": 1, "y": 2},
//    Vector3 {"x": 0, "y": 0, "z": 0}, Color {"r": 1, "g": 1, "b": 1, "a": 1}); null.
//    A reference (a field of a UnityEngine.Object type):
//      {"ref": "Child/Grandchild"}  an object of the same prefab, by path from the prefab root ("" = the root); the
//                                   field's type picks the GameObject, its Transform or its component of that type;
//                                   "component": "Full.Type.Name" picks another component type;
//      {"asset": "Prefabs/Items/TileView"}  another asset, by its Resources.Load path (a "Resources/" prefix is dropped);
//                                   a component-typed field gets that component of the prefab's root;
//      "name"                       for a Sprite, AudioClip, Material or Texture field: a blank asset of that name
//                                   (missing art; the same type and name give the same instance).
// Type names are full names (nested types with '+' or '.'); a short name is accepted when it is unique.
// After loading, a serialized reference (a public or [SerializeField] field of type Sprite, AudioClip, Material,
// Texture, GameObject or a component) still null is filled with a placeholder (see Placeholders below).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

		internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		private static string Normalize(string path) => path.Replace('\\', '/').Trim('/');

		public static Object Load(string path)
		{
			path = Normalize(path);
			if (_cache.TryGetValue(path, out var asset)) return asset;
			var file = Path.Combine(Root, path + ".json");
			if (!File.Exists(file)) return null;
			try
			{
				asset = Assets.Read(file, path);
			}
			catch (Exception e)
			{
				Debug.LogError("Resources.Load(\"" + path + "\"): " + e);
				return null;
			}
			_cache[path] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return As<T>(Load(path));
		}

		public static Object[] LoadAll(string path)
		{
			path = Normalize(path);
			var dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new[] { Load(path) }.Where(o => o != null).ToArray();
			return Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories)
				.Select(f => Path.GetRelativePath(Root, f).Replace('\\', '/'))
				.Select(f => f.Substring(0, f.Length - 5))
				.OrderBy(f => f, StringComparer.Ordinal)
				.Select(Load).Where(o => o != null).ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return LoadAll(path).Select(As<T>).Where(o => o != null).ToArray();
		}

		// Objects of the loaded scenes, inactive ones too (and loaded assets when T is not a scene object type).
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			var result = new List<T>();
			foreach (var go in Engine.AllObjects)
			{
				if (go is T g) result.Add(g);
				result.AddRange(go._components.OfType<T>());
			}
			if (!typeof(Component).IsAssignableFrom(typeof(T)) && typeof(T) != typeof(GameObject))
				result.AddRange(_cache.Values.OfType<T>());
			return result.ToArray();
		}

		private static T As<T>(Object o) where T : Object
		{
			if (o is T t) return t;
			return o is GameObject go ? go.GetComponent(typeof(T)) as T : null;
		}
	}

	// Which fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized], of a
	// serializable type (primitive, string, enum, UnityEngine.Object, [Serializable] struct/class, array or List of those).
	internal static class Serialization
	{
		private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type type)
		{
			if (_fields.TryGetValue(type, out var fields)) return fields;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				list.AddRange(t.GetFields(flags).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType)
					&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
			return _fields[type] = list.ToArray();
		}

		internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		internal static bool IsPlainClass(Type t) => t.IsClass && t != typeof(string) && !t.IsArray && !IsList(t)
			&& !typeof(Object).IsAssignableFrom(t);

		private static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
			if (t.IsGenericType) return IsList(t) && IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}
	}

	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(original, null) || original._destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? (original as Component)?._gameObject;
			if (source == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null, 0);
				copy._name = original._name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			Engine.BeginDefer();
			try
			{
				GameObject clone;
				Engine._assetDepth++;
				try
				{
					clone = Clone(source, null, map);
				}
				finally
				{
					Engine._assetDepth--;
				}
				clone._name = source._name + "(Clone)";
				if (parent == null || worldPositionStays)
				{
					var st = source._transform;
					clone._transform._localPosition = st.position;
					clone._transform._localRotation = st.rotation;
					clone._transform._localScale = st.lossyScale;
				}
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
				if (parent != null) clone._transform.SetParent(parent, worldPositionStays);
				else Engine.PlaceRoot(clone);
				return map[original];
			}
			finally
			{
				Engine.EndDefer();
			}
		}

		private static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src._name) { _tag = src._tag, _activeSelf = src._activeSelf };
			map[src] = go;
			if (src._transform is RectTransform srt) go.UseRectTransform()._sizeDelta = srt._sizeDelta;
			var t = go._transform;
			t._localPosition = src._transform._localPosition;
			t._localRotation = src._transform._localRotation;
			t._localScale = src._transform._localScale;
			map[src._transform] = t;
			foreach (var c in src._components.ToArray())
			{
				if (c is Transform) continue;
				var copy = go.AddComponent(c.GetType(), false);
				if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
				map[c] = copy;
			}
			if (parent != null)
			{
				t._parent = parent;
				parent._children.Add(t);
			}
			foreach (var child in src._transform._children.ToArray()) Clone(child._gameObject, t, map);
			return go;
		}

		// Serialized fields; references into the cloned hierarchy go to the clones, lists/arrays/classes are new copies.
		private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in Serialization.Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, depth));
		}

		private static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map != null && map.TryGetValue(o, out var clone) ? clone : o;
			var type = value.GetType();
			if (type.IsValueType || value is string) return value;
			if (value is Array array)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (var i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map, depth), i);
				return copy;
			}
			if (Serialization.IsList(type))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) list.Add(Copy(item, map, depth));
				return list;
			}
			if (depth > 10) return null;
			var instance = Activator.CreateInstance(type, true);
			CopyFields(value, instance, map, depth + 1);
			return instance;
		}
	}

	// A serialized reference field (Sprite, AudioClip, Material, Texture, GameObject, a component) left null by a scene
	// or an asset gets a blank placeholder of its type: an asset named after the field, or for a GameObject/component
	// a new child object named after the field holding that component. Lists and arrays are left as they are.
	// Fields of nested [Serializable] classes are filled too; placeholder objects get their own placeholders, 2 levels deep.
	internal static class Placeholders
	{
		private const int MaxDepth = 2;

		internal static void FillScene(SceneData scene)
		{
			foreach (var root in scene.roots.ToArray()) FillTree(root, 0);
		}

		internal static void FillTree(GameObject go, int depth)
		{
			var children = go._transform._children.ToArray();
			foreach (var c in go._components.ToArray()) FillObject(c, go, depth, 0);
			foreach (var child in children) FillTree(child._gameObject, depth);
		}

		internal static void FillObject(object target, GameObject owner, int depth, int nesting)
		{
			foreach (var f in Serialization.Fields(target.GetType()))
			{
				var type = f.FieldType;
				var value = f.GetValue(target);
				if (IsAsset(type) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				{
					if (!ReferenceEquals(value, null)) continue;
					var placeholder = Make(type, f.Name, owner, depth);
					if (placeholder != null) f.SetValue(target, placeholder);
				}
				else if (value != null && nesting < 5 && Serialization.IsPlainClass(type))
				{
					FillObject(value, owner, depth, nesting + 1);
				}
			}
		}

		private static bool IsAsset(Type t)
		{
			return typeof(Sprite).IsAssignableFrom(t) || typeof(AudioClip).IsAssignableFrom(t)
				|| typeof(Material).IsAssignableFrom(t) || typeof(Texture).IsAssignableFrom(t);
		}

		private static Object Make(Type type, string name, GameObject owner, int depth)
		{
			if (type.IsAbstract) return null;
			if (IsAsset(type))
			{
				var asset = (Object)Activator.CreateInstance(type, true);
				asset._name = name;
				return asset;
			}
			if (depth >= MaxDepth) return null;
			var child = new GameObject(name);
			if (owner != null) child._transform.SetParent(owner._transform, false);
			var result = type == typeof(GameObject) ? child : (Object)child.AddComponent(type);
			FillTree(child, depth + 1);
			return result;
		}
	}

	// Reads the JSON format described at the top of this file.
	internal static class Assets
	{
		private static Dictionary<string, Type> _types;
		private static readonly Dictionary<string, Object> _named = new Dictionary<string, Object>();

		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (_types == null)
			{
				_types = new Dictionary<string, Type>();
				var all = typeof(Object).Assembly.GetTypes();
				foreach (var t in all)
				{
					_types[t.FullName] = t;
					_types.TryAdd(t.FullName.Replace('+', '.'), t);
				}
				foreach (var group in all.GroupBy(t => t.Name).Where(g => g.Count() == 1))
					_types.TryAdd(group.Key, group.First());
			}
			if (_types.TryGetValue(name, out var type)) return type;
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
		}

		internal static Object Read(string file, string path)
		{
			var json = JObject.Parse(File.ReadAllText(file));
			var name = path.Substring(path.LastIndexOf('/') + 1);
			Engine._assetDepth++;
			try
			{
				if (json["prefab"] is JObject prefab)
				{
					var fields = new List<KeyValuePair<object, JObject>>();
					var root = Build(prefab, null, name, fields);
					foreach (var pair in fields) Apply(pair.Key, pair.Value, root);
					Placeholders.FillTree(root, 0);
					return root;
				}
				var type = FindType((string)json["type"]);
				if (type == null || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
					throw new FormatException("unknown asset type " + json["type"]);
				var asset = (Object)Activator.CreateInstance(type, true);
				asset._name = name;
				if (json["fields"] is JObject assetFields) Apply(asset, assetFields, null);
				Placeholders.FillObject(asset, null, 0, 0);
				return asset;
			}
			finally
			{
				Engine._assetDepth--;
			}
		}

		private static GameObject Build(JObject j, Transform parent, string defaultName, List<KeyValuePair<object, JObject>> fields)
		{
			var go = new GameObject((string)j["name"] ?? defaultName);
			if (j["tag"] != null) go._tag = (string)j["tag"];
			if (parent != null) go._transform.SetParent(parent, false);
			var added = new List<Type>();
			foreach (var cj in (j["components"] as JArray ?? new JArray()).OfType<JObject>())
			{
				var type = FindType((string)cj["type"]);
				if (type == null || !typeof(Component).IsAssignableFrom(type))
				{
					Debug.LogWarning("Resources: unknown component type " + cj["type"]);
					continue;
				}
				var c = go.AddComponent(type, false);
				added.Add(type);
				if (cj["enabled"] != null && c is Behaviour b) b._enabled = (bool)cj["enabled"];
				if (cj["fields"] is JObject f) fields.Add(new KeyValuePair<object, JObject>(c, f));
			}
			foreach (var type in added)
				foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
					if (r.m_Type0 != null && go.GetComponent(r.m_Type0) == null) go.AddComponent(r.m_Type0, true);
			foreach (var child in (j["children"] as JArray ?? new JArray()).OfType<JObject>())
				Build(child, go._transform, "GameObject", fields);
			go._activeSelf = (bool?)j["active"] ?? true;
			return go;
		}

		private static void Apply(object target, JObject fields, GameObject root)
		{
			if (target is Transform old && old._destroyed) target = old._gameObject._transform; // replaced by a RectTransform
			var type = target.GetType();
			foreach (var p in fields.Properties())
			{
				try
				{
					var member = FindMember(type, p.Name);
					if (member is FieldInfo fi) fi.SetValue(target, Convert(p.Value, fi.FieldType, root));
					else if (member is PropertyInfo pi) pi.SetValue(target, Convert(p.Value, pi.PropertyType, root));
					else Debug.LogWarning("Resources: " + type.FullName + " has no field " + p.Name);
				}
				catch (Exception e)
				{
					Debug.LogWarning("Resources: " + type.FullName + "." + p.Name + ": " + e.Message);
				}
			}
		}

		private static MemberInfo FindMember(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; t != null; t = t.BaseType)
			{
				var f = t.GetField(name, flags);
				if (f != null && !f.IsInitOnly) return f;
				var p = t.GetProperty(name, flags);
				if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0) return p;
			}
			return null;
		}

		private static object Convert(JToken token, Type type, GameObject root)
		{
			if (token == null || token.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type)) return Reference(token, type, root);
			if (type.IsEnum)
				return token.Type == JTokenType.String ? Enum.Parse(type, (string)token, true) : Enum.ToObject(type, token.ToObject<long>());
			if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)) return token.ToObject(type);
			if (type.IsArray && token is JArray array)
			{
				var element = type.GetElementType();
				var result = Array.CreateInstance(element, array.Count);
				for (var i = 0; i < array.Count; i++) result.SetValue(Convert(array[i], element, root), i);
				return result;
			}
			if (Serialization.IsList(type) && token is JArray items)
			{
				var element = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in items) list.Add(Convert(item, element, root));
				return list;
			}
			if (token is JObject obj && !type.IsGenericType && !type.IsInterface && !type.IsAbstract)
			{
				// Like Unity's serializer: a class without a parameterless constructor is made without one.
				var instance = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				Apply(instance, obj, root);
				return instance;
			}
			return token.ToObject(type);
		}

		private static Object Reference(JToken token, Type type, GameObject root)
		{
			if (token is JObject o && o["ref"] != null)
			{
				var path = (string)o["ref"];
				var go = root == null ? null : string.IsNullOrEmpty(path) || path == "." ? root : root._transform.Find(path)?._gameObject;
				if (go == null) throw new FormatException("no object \"" + path + "\" in the prefab");
				var component = (string)o["component"];
				return Pick(go, component != null ? FindType(component) : type);
			}
			if (token is JObject a && a["asset"] != null)
			{
				var path = (string)a["asset"];
				if (path.StartsWith("Resources/")) path = path.Substring("Resources/".Length);
				return Pick(Resources.Load(path), type);
			}
			if (token.Type == JTokenType.String && !type.IsAbstract && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			{
				var key = type.FullName + ":" + (string)token;
				if (!_named.TryGetValue(key, out var named))
				{
					named = (Object)Activator.CreateInstance(type, true);
					named._name = (string)token;
					_named[key] = named;
				}
				return named;
			}
			throw new FormatException("cannot read a " + type.Name + " from " + token.ToString(Newtonsoft.Json.Formatting.None));
		}

		private static Object Pick(Object o, Type want)
		{
			if (want == null) return null;
			if (o is GameObject go && typeof(Component).IsAssignableFrom(want)) return go.GetComponent(want);
			return want.IsInstanceOfType(o) ? o : null;
		}
	}
}
