// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject and the script attributes (Unity does not run here; Engine.cs drives the lifecycle).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Objects are kept by Engine, not by Unity. Each GameObject registers itself through
	/// Engine.Place, Destroy only queues removal with Engine, and a set _destroyed flag makes the
	/// object compare equal to null. Components reach their names, tags and transform through their
	/// GameObject, and Engine drives the lifecycle of MonoBehaviours by their _state and enabled
	/// flags.
	/// </summary>
	public class Object
	{
		private static int _nextId;
		private readonly int _id = ++_nextId;
		internal string _name = "";
		internal bool _destroyed;

		public string name
		{
			get { return this is Component c ? c._gameObject._name : _name; }
			set
			{
				if (this is Component c) c._gameObject._name = value;
				else _name = value;
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && _destroyed);
		}

		public override int GetHashCode()
		{
			return _id;
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o._destroyed;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// Removed at the end of the frame (OnDisable, OnDestroy).
		public static void Destroy(Object obj)
		{
			Engine.DestroyLater(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Engine.DontDestroyOnLoad(target);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, false);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Cloner.Instantiate(original, parent, false);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			return Cloner.Instantiate(original, parent, instantiateInWorldSpace);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, false);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent, worldPositionStays);
		}

		// Active objects of loaded scenes (and DontDestroyOnLoad), in hierarchy order.
		public static Object[] FindObjectsOfType(Type type)
		{
			var result = new List<Object>();
			foreach (var go in Engine.AllObjects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (var c in go._components)
					if (type.IsInstanceOfType(c)) result.Add(c);
			}
			return result.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool _state;       // in a loaded scene and active in the hierarchy (what the messages follow)
		internal SceneData _scene;  // the scene of a root object; null for an asset (a loaded prefab)
		internal string _tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			_name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.Place(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var type in components) AddComponent(type);
		}

		public Transform transform => _transform;

		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		public bool activeSelf => _activeSelf;

		public bool activeInHierarchy
		{
			get
			{
				for (var t = _transform; t != null; t = t._parent)
					if (!t._gameObject._activeSelf) return false;
				return true;
			}
		}

		public Scene scene => new Scene(Engine.SceneOf(this));

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return AddComponent(componentType, true);
		}

		// requirements: also add the [RequireComponent] types that are missing (off when cloning a hierarchy).
		internal Component AddComponent(Type type, bool requirements)
		{
			if (type == typeof(Transform)) return _transform;
			if (type == typeof(RectTransform)) return UseRectTransform();
			if (typeof(UIBehaviour).IsAssignableFrom(type)) UseRectTransform();
			if (requirements)
				foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
					if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0, true);
			var c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			_components.Add(c);
			if (_state) Engine.Activate(c);
			return c;
		}

		// Replaces the plain Transform by a RectTransform (as a UI component does in Unity).
		internal RectTransform UseRectTransform()
		{
			if (_transform is RectTransform rt) return rt;
			var old = _transform;
			rt = new RectTransform { _gameObject = this, _parent = old._parent, _localPosition = old._localPosition,
				_localRotation = old._localRotation, _localScale = old._localScale };
			rt._children.AddRange(old._children);
			foreach (var child in rt._children) child._parent = rt;
			if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
			_components[0] = rt;
			_transform = rt;
			old._destroyed = true;
			return rt;
		}

		internal IEnumerable<Component> Collect(bool children, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (var c in _components.ToArray()) yield return c;
			if (!children) yield break;
			foreach (var child in _transform._children.ToArray())
				foreach (var c in child._gameObject.Collect(true, includeInactive))
					yield return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in _components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component[] GetComponents(Type type)
		{
			return _components.Where(type.IsInstanceOfType).ToArray();
		}

		public T[] GetComponents<T>()
		{
			return _components.OfType<T>().ToArray();
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			return Collect(true, includeInactive).FirstOrDefault(type.IsInstanceOfType);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Collect(true, includeInactive).Where(type.IsInstanceOfType).ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Collect(true, includeInactive).OfType<T>().ToArray();
		}

		public Component GetComponentInParent(Type type)
		{
			for (var t = _transform; t != null; t = t._parent)
			{
				var c = t._gameObject.activeInHierarchy ? t._gameObject.GetComponent(type) : null;
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		// An active object of the loaded scenes by name, or by path "Root/Child".
		public static GameObject Find(string name)
		{
			var parts = name.Trim('/').Split('/');
			foreach (var go in Engine.AllObjects)
			{
				if (!go.activeInHierarchy || go._name != parts[parts.Length - 1]) continue;
				var t = go._transform;
				var ok = true;
				for (var i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t._parent;
					ok = t != null && t._gameObject._name == parts[i];
				}
				if (ok) return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.AllObjects.Where(go => go._tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject => _gameObject;

		public Transform transform => _gameObject._transform;

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		// Called when a built-in component becomes enabled in an active object (Animator restarts its state).
		internal virtual void EngineEnable()
		{
		}

		public Component GetComponent(Type type) => _gameObject.GetComponent(type);
		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => _gameObject.GetComponents(type);
		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => _gameObject.GetComponentInChildren(type, includeInactive);
		public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => _gameObject.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInParent(Type type) => _gameObject.GetComponentInParent(type);
		public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled => _enabled && _gameObject._state;
	}

	// Declares no lifecycle messages: Engine finds Awake, Start, Update... on the game's classes by name.
	public class MonoBehaviour : Behaviour
	{
		internal Messages _messages;
		internal bool _awoken, _enabledState, _started, _pending;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine._done = true;
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Here the instance is only constructed, unlike Unity, which also calls its Awake and
		/// OnEnable when CreateInstance makes it.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>
	/// Each attribute holds only one type here, unlike Unity's RequireComponent, which also has
	/// constructors taking two or three types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	// Orders Awake/Start/Update; lower first (Zenject's SceneContext uses -9999).
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DefaultExecutionOrder : Attribute
	{
		public DefaultExecutionOrder(int order)
		{
			this.order = order;
		}

		public int order { get; private set; }
	}
}

// Imported by src/Debug.cs; nothing of it is used.
namespace UnityEngine.Assertions
{
}
