/*
 * Zenject signal that passes the Unity KeyCode as its single argument.
 */
using UnityEngine;
using Zenject;

namespace ValviNia.Signals
{
	public class KeyPressed : Signal<KeyCode, KeyPressed> { }
}
