/*
 * Polls reachability once a second and raises the static GotConnected or GotDisconnected event
 * whenever the state differs from the last one seen.
 */
using System;
using System.Collections;
using ValviNia.Extensions;
using UnityEngine;
using Zenject;

namespace ValviNia.Tools
{
	public class Internet : IInitializable
	{
		public static event Action GotConnected, GotDisconnected;

		public static bool Connected => Application.internetReachability != NetworkReachability.NotReachable;

		/// <summary>
		/// Starts false, so if the device is online at startup the first check raises GotConnected.
		/// </summary>
		private bool _wasConnected;

		public Internet()
		{
		}

		public void Initialize()
		{
			Check().Start();
		}

		private IEnumerator Check()
		{
			while (true)
			{
				if (_wasConnected != Connected)
				{
					if (!_wasConnected)
						GotConnected.InvokeNotNull();
					else
						GotDisconnected.InvokeNotNull();

					_wasConnected = Connected;
				}

				yield return new WaitForSeconds(1f);
			}
		}
	}
}
