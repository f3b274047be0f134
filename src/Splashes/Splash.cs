/*
 * Abstract splash-screen component whose Play takes an optional completion callback.
 */
using UnityEngine;

namespace ValviNia.Splashes
{
	public abstract class Splash : MonoBehaviour
	{
		public abstract void Play(System.Action callback = null);
	}
}
