// Stand-in for UnityEngine's input (Input, Event, KeyCode), UnityEngine.Events (UnityEvent, UnityAction) and
// UnityEngine.EventSystems (pointer handlers, PointerEventData, UIBehaviour). The host hands input in through Engine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> _queued = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		internal static bool _mouse;

		internal static void BeginFrame()
		{
			_down.UnionWith(_queued);
			_queued.Clear();
		}

		internal static void EndFrame()
		{
			_down.Clear();
		}

		// A pressed key is down and released within its frame.
		public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => _down.Contains(key);
		public static bool GetKey(KeyCode key) => _down.Contains(key);

		/// <summary>
		/// Only button 0 can read as held here; it is set from PointerDown until PointerUp. Buttons
		/// 1 and 2 always give false, unlike Unity, which reports them as well.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && _mouse;

		public static Vector3 mousePosition => Engine.MousePosition;
	}

	public sealed class Event
	{
		public static Event current { get; internal set; }
		public EventType type { get; internal set; }
		public KeyCode keyCode { get; internal set; }
	}

	public enum EventType
	{
		KeyDown = 4,
		KeyUp = 5
	}

	// The keys the game and the host name (values as in Unity).
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1 = 282
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public class UnityEvent
	{
		private readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			_listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			_listeners.Remove(call);
		}

		public void RemoveAllListeners()
		{
			_listeners.Clear();
		}

		public void Invoke()
		{
			foreach (var call in _listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public class PointerEventData
	{
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public bool dragging { get; set; }
	}

	// Base of the UI components (Graphic, Selectable, LayoutGroup); its messages are virtual, as in Unity.
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}
