/*
 * Wraps the platform cloud service with checks for internet, the build's sync option and social
 * login. When sync is enabled it loads on login, or on reconnect while logged in, and saves
 * whenever Root saves. A finished load stores its status, applies any returned data to the player,
 * raises LoadDone and restarts the counter views. When sync is disabled, Initialize marks the
 * status failed and raises LoadDone at once without subscribing.
 */
using System;
using System.Collections.Generic;
using ValviNia.Configurations;
using ValviNia.Counters.Views;
using ValviNia.Extensions;
using ValviNia.Extensions.Zenject;
using static ValviNia.Model.Root;
using ValviNia.Social;
using ValviNia.Tools;
using Zenject;

namespace ValviNia.Model.CloudSaves
{
	public class Cloud : ICloudService, IInitializable, IDisposable, IReinjectable
	{
		private readonly ICloudService _mainService;
		private bool _syncOptionEnabledInBuild;
		private List<CounterViewBase> _viewsToUpdateOnLoad;

		public static CloudSyncStatus Status { get; private set; }

		public static event Action LoadDone;

		public Cloud(ICloudService mainService, Config config)
		{
			Status = CloudSyncStatus.NeverTried;
			_mainService = mainService;
			_syncOptionEnabledInBuild = config.CloudSync;
		}

		public void Load(Action<CloudSyncStatus, string> callback)
		{
			Debug.Log("Loading data from cloud");
			// A load already running is also refused, and each refusal reports Failed with empty
			// data to the caller.
			if (!Internet.Connected
			    || !_syncOptionEnabledInBuild
			    || !SocialPlatform.Logined
			    || Status == CloudSyncStatus.InProgress)
			{
				callback.InvokeNotNull(CloudSyncStatus.Failed, string.Empty);
				return;
			}

			Status = CloudSyncStatus.InProgress;
			_mainService.Load(callback);
		}

		public void Save(double playTime, string data, Action<bool> callback = null)
		{
			if (!Internet.Connected
			    || !_syncOptionEnabledInBuild
			    || !SocialPlatform.Logined)
			{
				callback.InvokeNotNull(false);
				return;
			}

			Debug.Log("Saving data to cloud");
			_mainService.Save(playTime, data, callback);
		}

		public void Initialize()
		{
			// LoadDone is still raised on this path, so it fires even though no load will run.
			if (!_syncOptionEnabledInBuild)
			{
				Status = CloudSyncStatus.Failed;
				LoadDone.InvokeNotNull();
				return;
			}
			
			Internet.GotConnected += InternetOnGotConnected;
			SocialPlatform.OnLogin += SocialPlatformOnLogin;
			Root.Saved += RootOnSaved;
		}

		public void Dispose()
		{
			Internet.GotConnected -= InternetOnGotConnected;
			SocialPlatform.OnLogin -= SocialPlatformOnLogin;
			Root.Saved -= RootOnSaved;
		}

		private void SocialPlatformOnLogin(bool success)
			=> Load(OnLoadComplete);

		private void InternetOnGotConnected()
		{
			if (!SocialPlatform.Logined) return;
			Load(OnLoadComplete);
		}

		private void OnLoadComplete(CloudSyncStatus status, string data)
		{
			Status = status;

			// Empty data leaves the local player unchanged.
			if (!string.IsNullOrEmpty(data))
				Root.LoadPlayer(data);

			LoadDone.InvokeNotNull();
			UpdateViewsToMatchNewData();
		}

		[Inject]
		private void Construct(List<CounterViewBase> views)
		{
			_viewsToUpdateOnLoad = views;
		}

		private void UpdateViewsToMatchNewData()
		{
			if (_viewsToUpdateOnLoad == null) 
				return;
			
			_viewsToUpdateOnLoad.ForEach(v => v.Start());
		}

		private void RootOnSaved(string data) => Save(Root.Player.TimePlayed, data);
	}
}
