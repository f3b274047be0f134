// Stand-in for Zenject 5's signals: Signal<[P1..P4,] TDerived>, declared with DeclareSignal (one
// instance per container), with Fire / Listen / Unlisten. Fire calls the listeners in the order added.
using System;
using System.Collections.Generic;

namespace Zenject
{
	public abstract class SignalBase
	{
		internal static void Add<TDelegate>(List<TDelegate> listeners, TDelegate listener, object signal)
		{
			if (listeners.Contains(listener))
			{
				throw new ZenjectException("Tried to add a method to signal '" + signal.GetType() + "' but it has already been added");
			}
			listeners.Add(listener);
		}

		internal static void Remove<TDelegate>(List<TDelegate> listeners, TDelegate listener, object signal)
		{
			if (!listeners.Remove(listener))
			{
				throw new ZenjectException("Tried to remove a method from signal '" + signal.GetType() + "' without adding it first");
			}
		}
	}

	public abstract class Signal<TDerived> : SignalBase
		where TDerived : Signal<TDerived>
	{
		readonly List<Action> _listeners = new List<Action>();

		public void Listen(Action listener)
		{
			Add(_listeners, listener, this);
		}

		public void Unlisten(Action listener)
		{
			Remove(_listeners, listener, this);
		}

		public void Fire()
		{
			foreach (Action listener in _listeners.ToArray())
			{
				listener();
			}
		}
	}

	public abstract class Signal<TParam1, TDerived> : SignalBase
		where TDerived : Signal<TParam1, TDerived>
	{
		readonly List<Action<TParam1>> _listeners = new List<Action<TParam1>>();

		public void Listen(Action<TParam1> listener)
		{
			Add(_listeners, listener, this);
		}

		public void Unlisten(Action<TParam1> listener)
		{
			Remove(_listeners, listener, this);
		}

		public void Fire(TParam1 p1)
		{
			foreach (Action<TParam1> listener in _listeners.ToArray())
			{
				listener(p1);
			}
		}
	}

	public abstract class Signal<TParam1, TParam2, TDerived> : SignalBase
		where TDerived : Signal<TParam1, TParam2, TDerived>
	{
		readonly List<Action<TParam1, TParam2>> _listeners = new List<Action<TParam1, TParam2>>();

		public void Listen(Action<TParam1, TParam2> listener)
		{
			Add(_listeners, listener, this);
		}

		public void Unlisten(Action<TParam1, TParam2> listener)
		{
			Remove(_listeners, listener, this);
		}

		public void Fire(TParam1 p1, TParam2 p2)
		{
			foreach (Action<TParam1, TParam2> listener in _listeners.ToArray())
			{
				listener(p1, p2);
			}
		}
	}

	public abstract class Signal<TParam1, TParam2, TParam3, TDerived> : SignalBase
		where TDerived : Signal<TParam1, TParam2, TParam3, TDerived>
	{
		readonly List<Action<TParam1, TParam2, TParam3>> _listeners = new List<Action<TParam1, TParam2, TParam3>>();

		public void Listen(Action<TParam1, TParam2, TParam3> listener)
		{
			Add(_listeners, listener, this);
		}

		public void Unlisten(Action<TParam1, TParam2, TParam3> listener)
		{
			Remove(_listeners, listener, this);
		}

		public void Fire(TParam1 p1, TParam2 p2, TParam3 p3)
		{
			foreach (Action<TParam1, TParam2, TParam3> listener in _listeners.ToArray())
			{
				listener(p1, p2, p3);
			}
		}
	}

	public abstract class Signal<TParam1, TParam2, TParam3, TParam4, TDerived> : SignalBase
		where TDerived : Signal<TParam1, TParam2, TParam3, TParam4, TDerived>
	{
		readonly List<Action<TParam1, TParam2, TParam3, TParam4>> _listeners = new List<Action<TParam1, TParam2, TParam3, TParam4>>();

		public void Listen(Action<TParam1, TParam2, TParam3, TParam4> listener)
		{
			Add(_listeners, listener, this);
		}

		public void Unlisten(Action<TParam1, TParam2, TParam3, TParam4> listener)
		{
			Remove(_listeners, listener, this);
		}

		public void Fire(TParam1 p1, TParam2 p2, TParam3 p3, TParam4 p4)
		{
			foreach (Action<TParam1, TParam2, TParam3, TParam4> listener in _listeners.ToArray())
			{
				listener(p1, p2, p3, p4);
			}
		}
	}
}
