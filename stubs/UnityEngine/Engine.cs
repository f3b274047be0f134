// Stand-in for Unity's player loop: the frame loop on game time, the lifecycle messages (found by reflection),
// coroutines, Time, destruction at the end of the frame and the input the host hands in.
// Engine is stand-in only: the host (and other stand-ins) drive the engine through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		private sealed class SceneEntry
		{
			public string Name;
			public int BuildIndex;
			public Action Build;
		}

		private static readonly List<SceneEntry> _registered = new List<SceneEntry>();
		internal static readonly List<SceneData> _loaded = new List<SceneData>();
		internal static SceneData _active, _dontDestroy, _building;
		internal static int _assetDepth;     // > 0 while asset objects are made (not in any scene)
		private static int _deferDepth;      // > 0 while Awake/OnEnable are held back (scene build, Instantiate)
		private static List<MonoBehaviour> _pending = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>(); // awoken, by execution order
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<Object> _toDestroy = new List<Object>();
		private static readonly List<Action> _sceneOps = new List<Action>();
		private static bool _inEndOfFrame;
		internal static double _time;
		internal static float _deltaTime;

		public static int Frame { get; private set; }
		public static bool QuitRequested { get; private set; }
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
		// What Application.internetReachability returns; the host or a test switches it to take the device off line.
		public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string PersistentDataPath { get; set; } =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValviNia");
		// What Input.mousePosition returns (screen pixels); Drag moves it by its delta.
		public static Vector3 MousePosition { get; set; }

		public static IReadOnlyList<Scene> LoadedScenes => _loaded.Select(s => new Scene(s)).ToList();

		// Every GameObject of the loaded scenes, then of DontDestroyOnLoad, in hierarchy order.
		public static IEnumerable<GameObject> AllObjects
		{
			get
			{
				var result = new List<GameObject>();
				foreach (var s in _dontDestroy == null ? _loaded : _loaded.Concat(new[] { _dontDestroy }))
					foreach (var root in s.roots)
						AddTree(root, result);
				return result;
			}
		}

		private static void AddTree(GameObject go, List<GameObject> result)
		{
			result.Add(go);
			foreach (var child in go._transform._children) AddTree(child._gameObject, result);
		}

		public static void RegisterScene(string name, int buildIndex, Action build)
		{
			_registered.RemoveAll(e => e.Name == name);
			_registered.Add(new SceneEntry { Name = name, BuildIndex = buildIndex, Build = build });
		}

		// One frame: time, scene loads, Start, Update, coroutines, tweens, OnGUI, end of frame, destruction.
		public static void Step(float deltaTime)
		{
			Frame++;
			_deltaTime = deltaTime;
			_time += deltaTime;
			Input.BeginFrame();
			var ops = _sceneOps.ToArray();
			_sceneOps.Clear();
			foreach (var op in ops) op();
			RunStarts();
			foreach (var b in _behaviours.ToArray())
				if (b._started && b._enabledState && !b._destroyed) Send(b, b._messages.Update);
			foreach (var c in _coroutines.ToArray())
				if (!c._done && !c._endOfFrame && c._frame < Frame && _time + 1e-6 >= c._until && (c._waitOn == null || c._waitOn._done)
					&& (!(c._waitOp is AsyncOperation op) || op.isDone))
					Advance(c);
			try
			{
				DG.Tweening.TweenRunner.Tick(deltaTime);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			// OnGUI is sent only here, once for each key pressed this frame, with a KeyDown
			// Event.current. Unity instead calls OnGUI several times every frame, for its layout
			// and repaint events as well, whether or not a key was pressed.
			foreach (var key in Input._down.ToArray())
			{
				Event.current = new Event { type = EventType.KeyDown, keyCode = key };
				foreach (var b in _behaviours.ToArray())
					if (b._enabledState && !b._destroyed) Send(b, b._messages.OnGUI);
				Event.current = null;
			}
			_inEndOfFrame = true;
			foreach (var c in _coroutines.ToArray())
				if (!c._done && c._endOfFrame && c._frame <= Frame)
				{
					c._endOfFrame = false;
					Advance(c);
				}
			_inEndOfFrame = false;
			_coroutines.RemoveAll(c => c._done);
			var doomed = _toDestroy.ToArray();
			_toDestroy.Clear();
			foreach (var o in doomed) DestroyNow(o);
			Input.EndFrame();
		}

		private static void RunStarts()
		{
			for (var round = 0; round < 10; round++)
			{
				var list = _behaviours.Where(b => !b._started && b._enabledState && !b._destroyed).ToList();
				if (list.Count == 0) return;
				foreach (var b in list)
				{
					if (b._started || !b._enabledState || b._destroyed) continue;
					b._started = true;
					if (Send(b, b._messages.Start) is IEnumerator routine) b.StartCoroutine(routine);
				}
			}
		}

		public static void Pause(bool paused)
		{
			foreach (var b in _behaviours.ToArray())
				if (b._gameObject._state && !b._destroyed) Send(b, b._messages.OnApplicationPause, paused);
		}

		public static void Quit()
		{
			if (QuitRequested) return;
			foreach (var b in _behaviours.ToArray())
				if (b._gameObject._state && !b._destroyed) Send(b, b._messages.OnApplicationQuit);
			QuitRequested = true;
			// As the player does on quitting: every object is destroyed (OnDisable, OnDestroy).
			foreach (var s in _loaded.ToArray().Reverse()) Unload(s);
			if (_dontDestroy != null)
				foreach (var root in _dontDestroy.roots.ToArray()) DestroyNow(root);
		}

		// A new start in the same process (the host's tests): the quit flag, pending work and tweens are cleared.
		public static void Reset()
		{
			QuitRequested = false;
			_sceneOps.Clear();
			_coroutines.Clear();
			_toDestroy.Clear();
			DG.Tweening.TweenRunner.Clear();
		}

		// Key down (and up) in the next frame: Input.GetKeyDown/GetKeyUp/GetKey, and a KeyDown Event.current in OnGUI.
		public static void PressKey(KeyCode key)
		{
			Input._queued.Add(key);
		}

		public static void PointerDown(GameObject target)
		{
			Input._mouse = true;
			Dispatch<IPointerDownHandler>(target, Pointer(Vector2.zero), (h, d) => h.OnPointerDown(d));
		}

		public static void PointerEnter(GameObject target)
		{
			Dispatch<IPointerEnterHandler>(target, Pointer(Vector2.zero), (h, d) => h.OnPointerEnter(d));
		}

		public static void PointerUp(GameObject target)
		{
			Dispatch<IPointerUpHandler>(target, Pointer(Vector2.zero), (h, d) => h.OnPointerUp(d));
			SendMouse(target, m => m.OnMouseUp);
			Input._mouse = false;
		}

		public static void Click(GameObject target)
		{
			Dispatch<IPointerClickHandler>(target, Pointer(Vector2.zero), (h, d) => h.OnPointerClick(d));
		}

		public static void Drag(GameObject target, Vector2 delta)
		{
			MousePosition += (Vector3)delta;
			var data = Pointer(delta);
			data.dragging = true;
			Dispatch<IDragHandler>(target, data, (h, d) => h.OnDrag(d));
			SendMouse(target, m => m.OnMouseDrag);
			Dispatch<IEndDragHandler>(target, data, (h, d) => h.OnEndDrag(d));
		}

		private static PointerEventData Pointer(Vector2 delta)
		{
			return new PointerEventData { delta = delta, position = MousePosition };
		}

		// Like Unity's event system: the nearest object from the target upwards that has an enabled handler.
		private static void Dispatch<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> call) where T : class
		{
			if (target == null || !target._state) return;
			for (var t = target._transform; t != null; t = t._parent)
			{
				var handlers = t._gameObject._components.OfType<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
				if (handlers.Count == 0) continue;
				foreach (var h in handlers)
				{
					try
					{
						call(h, data);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				return;
			}
		}

		private static void SendMouse(GameObject target, Func<Messages, MethodInfo> message)
		{
			if (target == null || !target._state) return;
			foreach (var b in target._components.OfType<MonoBehaviour>().ToArray())
				if (b._enabledState) Send(b, message(b._messages));
		}

		// ---- lifecycle ----

		internal static object Send(MonoBehaviour b, MethodInfo m, params object[] args)
		{
			if (m == null) return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static void BeginDefer()
		{
			_deferDepth++;
		}

		// Runs the held-back Awake/OnEnable in execution order once the outermost scope ends.
		internal static void EndDefer()
		{
			if (--_deferDepth > 0) return;
			while (_pending.Count > 0)
			{
				var list = _pending.OrderBy(b => Messages.Of(b.GetType()).Order).ToList();
				_pending = new List<MonoBehaviour>();
				foreach (var b in list)
				{
					b._pending = false;
					Wake(b);
				}
			}
		}

		internal static void Activate(Component c)
		{
			if (!(c is MonoBehaviour b))
			{
				if (!(c is Behaviour bh) || bh._enabled) c.EngineEnable();
				return;
			}
			if (_deferDepth > 0)
			{
				if (!b._pending) _pending.Add(b);
				b._pending = true;
				return;
			}
			Wake(b);
		}

		private static void Wake(MonoBehaviour b)
		{
			if (b._destroyed || !b._gameObject._state) return;
			if (!b._awoken)
			{
				b._awoken = true;
				b._messages = Messages.Of(b.GetType());
				var i = _behaviours.Count;
				while (i > 0 && _behaviours[i - 1]._messages.Order > b._messages.Order) i--;
				_behaviours.Insert(i, b);
				Send(b, b._messages.Awake);
				if (b._destroyed || !b._gameObject._state) return;
			}
			if (b._enabled && !b._enabledState)
			{
				b._enabledState = true;
				Send(b, b._messages.OnEnable);
			}
		}

		private static void Deactivate(Component c)
		{
			if (!(c is MonoBehaviour b)) return;
			StopCoroutines(b);
			if (!b._enabledState) return;
			b._enabledState = false;
			Send(b, b._messages.OnDisable);
		}

		internal static void EnabledChanged(Behaviour bh)
		{
			if (!bh._gameObject._state) return;
			if (!(bh is MonoBehaviour b))
			{
				if (bh._enabled) bh.EngineEnable();
				return;
			}
			if (!b._awoken) return;
			if (b._enabled && !b._enabledState)
			{
				b._enabledState = true;
				Send(b, b._messages.OnEnable);
			}
			else if (!b._enabled && b._enabledState)
			{
				b._enabledState = false;
				Send(b, b._messages.OnDisable);
			}
		}

		// After a change of activity, parent or scene: sends Awake/OnEnable/OnDisable where the state changed.
		internal static void Refresh(GameObject go)
		{
			var p = go._transform._parent;
			RefreshWith(go, p == null ? go._scene != null : p._gameObject._state);
		}

		private static void RefreshWith(GameObject go, bool parentOn)
		{
			var on = parentOn && go._activeSelf && !go._destroyed;
			if (on == go._state) return;
			go._state = on;
			foreach (var c in go._components.ToArray())
			{
				if (go._state != on) return;
				if (on) Activate(c);
				else Deactivate(c);
			}
			foreach (var child in go._transform._children.ToArray())
				RefreshWith(child._gameObject, go._state);
		}

		// ---- scenes and hierarchy ----

		internal static void Place(GameObject go)
		{
			if (_assetDepth > 0) return;
			PlaceRoot(go);
		}

		internal static void PlaceRoot(GameObject go)
		{
			if (_active == null && _building == null)
			{
				_active = new SceneData { name = "Untitled", buildIndex = -1, isLoaded = true };
				_loaded.Add(_active);
			}
			go._scene = _building ?? _active;
			go._scene.roots.Add(go);
			Refresh(go);
		}

		internal static SceneData SceneOf(GameObject go)
		{
			return go._transform.root._gameObject._scene;
		}

		internal static List<GameObject> SceneRoots(GameObject go)
		{
			return go._scene != null ? go._scene.roots : new List<GameObject>();
		}

		internal static void Reparent(GameObject go, Transform p)
		{
			var t = go._transform;
			var scene = SceneOf(go);
			if (t._parent != null) t._parent._children.Remove(t);
			else scene?.roots.Remove(go);
			t._parent = p;
			if (p != null)
			{
				p._children.Add(t);
				go._scene = null;
			}
			else
			{
				go._scene = scene;
				scene?.roots.Add(go);
			}
			Refresh(go);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?._gameObject;
			if (go == null || go._scene == null) return;
			if (go._transform._parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			if (_dontDestroy == null) _dontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };
			go._scene.roots.Remove(go);
			go._scene = _dontDestroy;
			_dontDestroy.roots.Add(go);
		}

		internal static void QueueLoad(string name, int buildIndex, LoadSceneMode mode)
		{
			var entry = _registered.FirstOrDefault(e => name != null ? e.Name == name : buildIndex >= 0 && e.BuildIndex == buildIndex);
			if (entry == null)
			{
				Debug.LogError("Scene '" + (name ?? buildIndex.ToString()) + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			_sceneOps.Add(() => Load(entry, mode));
		}

		private static void Load(SceneEntry entry, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (var loaded in _loaded.ToArray())
					Unload(loaded);
			var s = new SceneData { name = entry.Name, buildIndex = entry.BuildIndex };
			_loaded.Add(s);
			if (mode == LoadSceneMode.Single || _active == null) _active = s;
			var previous = _building;
			_building = s;
			BeginDefer();
			try
			{
				entry.Build?.Invoke();
				Placeholders.FillScene(s);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				_building = previous;
				s.isLoaded = true;
				EndDefer();
			}
			SceneManager.RaiseLoaded(new Scene(s), mode);
		}

		internal static void QueueUnload(SceneData s, AsyncOperation op)
		{
			_sceneOps.Add(() =>
			{
				Unload(s);
				op.isDone = true;
			});
		}

		private static void Unload(SceneData s)
		{
			if (!_loaded.Contains(s)) return;
			foreach (var root in s.roots.ToArray()) DestroyNow(root);
			s.isLoaded = false;
			_loaded.Remove(s);
			if (_active == s) _active = _loaded.FirstOrDefault();
			SceneManager.RaiseUnloaded(new Scene(s));
		}

		// ---- destruction ----

		internal static void DestroyLater(Object o)
		{
			if (!ReferenceEquals(o, null) && !o._destroyed && !_toDestroy.Contains(o)) _toDestroy.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o._destroyed) return;
			if (o is GameObject go)
			{
				var all = new List<GameObject>();
				AddTree(go, all);
				foreach (var g in all)
				{
					if (!g._state) continue;
					g._state = false;
					foreach (var c in g._components.ToArray()) Deactivate(c);
				}
				foreach (var g in all)
				{
					foreach (var c in g._components.ToArray()) DestroyComponent(c);
					g._destroyed = true;
				}
				var t = go._transform;
				if (t._parent != null) t._parent._children.Remove(t);
				else go._scene?.roots.Remove(go);
				return;
			}
			if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (o is Component comp)
			{
				if (comp._gameObject._state) Deactivate(comp);
				DestroyComponent(comp);
				comp._gameObject._components.Remove(comp);
				return;
			}
			o._destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				StopCoroutines(b);
				if (b._awoken && !b._destroyed) Send(b, b._messages.OnDestroy);
				_behaviours.Remove(b);
			}
			c._destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner._gameObject._state)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { _owner = owner };
			c._stack.Push(routine);
			_coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var c in _coroutines)
				if (c._owner == (object)owner) c._done = true;
		}

		// Runs the coroutine up to its next yield and records what it waits for.
		private static void Advance(Coroutine c)
		{
			c._waitOn = null;
			c._waitOp = null;
			c._until = 0;
			while (!c._done)
			{
				var top = c._stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c._done = true;
					return;
				}
				if (!moved)
				{
					c._stack.Pop();
					if (c._stack.Count == 0) c._done = true;
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested)
				{
					c._stack.Push(nested);
					continue;
				}
				c._frame = Frame;
				if (y is WaitForSeconds w) c._until = _time + w._seconds;
				else if (y is WaitForEndOfFrame)
				{
					c._endOfFrame = true;
					c._frame = _inEndOfFrame ? Frame + 1 : Frame;
				}
				else if (y is Coroutine other) c._waitOn = other;
				else if (y is AsyncOperation op) c._waitOp = op;
				return;
			}
		}
	}

	// The lifecycle messages of a MonoBehaviour type, found by name (any access, inherited), and its execution order.
	internal sealed class Messages
	{
		private static readonly Dictionary<Type, Messages> _cache = new Dictionary<Type, Messages>();

		/// <summary>
		/// Only these messages are looked up, so LateUpdate and FixedUpdate are never sent in this
		/// stub. Unity calls LateUpdate every frame and FixedUpdate on every physics step.
		/// </summary>
		public MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnGUI, OnApplicationPause, OnApplicationQuit,
			OnMouseUp, OnMouseDrag;
		public int Order;

		public static Messages Of(Type type)
		{
			if (_cache.TryGetValue(type, out var m)) return m;
			m = new Messages
			{
				Awake = Find(type, "Awake"),
				OnEnable = Find(type, "OnEnable"),
				Start = Find(type, "Start"),
				Update = Find(type, "Update"),
				OnDisable = Find(type, "OnDisable"),
				OnDestroy = Find(type, "OnDestroy"),
				OnGUI = Find(type, "OnGUI"),
				OnApplicationPause = Find(type, "OnApplicationPause", typeof(bool)),
				OnApplicationQuit = Find(type, "OnApplicationQuit"),
				OnMouseUp = Find(type, "OnMouseUp"),
				OnMouseDrag = Find(type, "OnMouseDrag"),
			};
			var order = (DefaultExecutionOrder)Attribute.GetCustomAttribute(type, typeof(DefaultExecutionOrder), true);
			m.Order = order?.order ?? 0;
			_cache[type] = m;
			return m;
		}

		private static MethodInfo Find(Type type, string name, params Type[] parameters)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var m = t.GetMethod(name, flags, null, parameters, null);
				if (m != null && !m.IsGenericMethodDefinition) return m;
			}
			return null;
		}
	}

	public static class Time
	{
		public static float deltaTime => Engine._deltaTime;
		public static float time => (float)Engine._time;
		// Game time: the host steps frames without waiting.
		public static float realtimeSinceStartup => (float)Engine._time;
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal bool _done, _endOfFrame;
		internal int _frame;
		internal double _until;
		internal Coroutine _waitOn;
		internal object _waitOp;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
