/*
 * Holds the single player model, loading it lazily from PlayerPrefs as an encrypted JSON string
 * and saving it back the same way. As a tickable, it checks for changes about once per second and
 * saves when the player changed outside the game room. Disposal saves without any check, and each
 * save raises Saved with the encrypted string.
 */
using System;
using ValviNia.Extensions;
using ValviNia.Rooms;
using Mitaro.Obscuring;
using Newtonsoft.Json;
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.Model
{
	public class Root : ITickable, IDisposable
	{
		private static Player _player;

		private const double TIME_BETWEEN_SAVES = 1;

		private float _timer;

		private const string PREFS_KEY = "mwPKvWJesE";
		private const string SALT = "<SALT>";

		public static string CryptedSerialized { get; private set; }

		public static event Action<string> Saved;

		public static Player Player
		{
			get
			{
				if (_player == null)
				{
					Load();
				}
				return _player;
			}
		}

		public static void LoadPlayer(string data)
		{
			CryptedSerialized = data;
			if (_player == null)
			{
				// With no player yet, a new one is built from the data; otherwise the existing
				// object is filled in place, so references already handed out keep pointing to it.
				_player = JsonConvert.DeserializeObject<Player>(B64X.Decrypt(CryptedSerialized, SALT));
			}
			else
			{
				JsonConvert.PopulateObject(B64X.Decrypt(CryptedSerialized, SALT), _player);
			}
		}

		public static void Clear()
		{
			_player = new Player();
		}

		private bool _saving;

		public void Tick()
		{
			if (_saving)
			{
				return;
			}

			// Frame times add up until they reach TIME_BETWEEN_SAVES. With frames of 0.4 s, the
			// total reaches 1.2 on the third tick, which runs the check and resets the timer.
			_timer += Time.deltaTime;
			if (_timer < TIME_BETWEEN_SAVES)
			{
				return;
			}
			_timer = 0;

			// While the game room is active, changes are not saved by the timer.
			if (RoomManager.Current.With(r => r.Id) == RoomId.Game)
			{
				return;
			}

			// AnythingChanged refreshes the snapshot as it compares, so each change leads to one
			// save.
			if (Player.AnythingChanged() == false)
			{
				return;
			}

			Save();
		}

		public void Dispose()
		{
			Save();
		}

		private static void Load()
		{
			if (PlayerPrefs.HasKey(PREFS_KEY) == false)
			{
				_player = new Player();
			}
			else
			{
				LoadPlayer(PlayerPrefs.GetString(PREFS_KEY));
			}
		}

		private void Save()
		{
			if (Player == null)
			{
				return;
			}

			_saving = true;

			CryptedSerialized = B64X.Encrypt(JsonConvert.SerializeObject(Player), SALT);
			PlayerPrefs.SetString(PREFS_KEY, CryptedSerialized);
			Saved.InvokeNotNull(CryptedSerialized);

			_saving = false;
		}
	}
}
