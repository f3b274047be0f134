using System;
using ValviNia.Configurations;
using ValviNia.Rooms.Signals;
using ValviNia.Signals;
using ValviNia.UI.Windows;
using UnityEngine;
using Zenject;

namespace ValviNia.Rooms
{
	/// <summary>
	/// Keeps the current room: starts in Config.DefaultRoom, swaps room scenes and sends Escape
	/// (Android's back key) to the current room's Exit, once until a window closes or the room changes.
	/// </summary>
	public class RoomManager : IInitializable, IDisposable
	{
		private static RoomManager _instance;

		private readonly DiContainer _container;
		private readonly Config _config;
		private readonly RoomChanged _roomChanged;
		private readonly AppLoaded _appLoaded;
		private readonly KeyPressed _keyPressed;
		private readonly WindowClose _windowClose;
		private readonly Preloader.Preloader _preloader;
		private readonly Transform _loadingIndicator;

		private bool _appLoadedFired;
		private bool _exiting;

		public RoomManager(DiContainer container, Config config, RoomChanged roomChanged, AppLoaded appLoaded,
			KeyPressed keyPressed, WindowClose windowClose, Preloader.Preloader preloader, [Inject(Id = "LoadingIndicator")] Transform loadingIndicator)
		{
			_container = container;
			_config = config;
			_roomChanged = roomChanged;
			_appLoaded = appLoaded;
			_keyPressed = keyPressed;
			_windowClose = windowClose;
			_preloader = preloader;
			_loadingIndicator = loadingIndicator;
		}

		public static Room Current { get; private set; }

		/// <summary>
		/// Becomes true the first time the menu is left.
		/// </summary>
		public static bool LeftMenuAfterStartAtLeastOnce { get; private set; }

		public static void GoTo(RoomId id)
		{
			_instance.Change(id);
		}

		public static void Exit()
		{
			Current.Exit();
		}

		public void Initialize()
		{
			_instance = this;
			_keyPressed.Listen(OnKeyPressed);
			_windowClose.Listen(OnWindowClose);
			Change(_config.DefaultRoom);
		}

		public void Dispose()
		{
			_keyPressed.Unlisten(OnKeyPressed);
			_windowClose.Unlisten(OnWindowClose);
			Current = null;
		}

		private void Change(RoomId id)
		{
			_exiting = false;
			if (Current != null)
			{
				if (Current.Id == RoomId.Menu)
				{
					LeftMenuAfterStartAtLeastOnce = true;
				}
				Current.Leave();
			}

			_loadingIndicator.gameObject.SetActive(true);
			Current = _container.ResolveId<Room>(id);
			Current.Enter(OnRoomLoaded);
			_roomChanged.Fire(id);
		}

		private void OnRoomLoaded()
		{
			_loadingIndicator.gameObject.SetActive(false);
			if (_appLoadedFired)
			{
				return;
			}
			_appLoadedFired = true;
			SoundFX.Sounds.Enable();
			SoundFX.Music.Enable();

			// The first room is shown: the preloader fills up, hides, and the app counts as loaded.
			_preloader.Set(100, () =>
			{
				_preloader.Hide();
				_appLoaded.Fire();
			});
		}

		private void OnKeyPressed(KeyCode key)
		{
			if (key == KeyCode.Escape && !_exiting)
			{
				_exiting = true;
				Exit();
			}
		}

		private void OnWindowClose(Window window)
		{
			_exiting = false;
		}
	}
}
