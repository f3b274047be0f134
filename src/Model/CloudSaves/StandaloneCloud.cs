/*
 * Loads and saves progress by sending messages through Remote, and reports the outcome to the
 * callback.
 */
using System;
using ValviNia.Extensions;
using ValviNia.Model.Legacy.JSON;
using ValviNia.ServerCommunications;
using ValviNia.ServerCommunications.Messages;
using Zenject;

namespace ValviNia.Model.CloudSaves
{
	public class StandaloneCloud : ICloudService, IInitializable
	{
		public void Load(Action<CloudSyncStatus, string> callback)
		{
			Remote.Send<LoadProgressMessage>((success, result) =>
			{
				if (!success)
				{
					// On failure the result is logged, and Failed is reported with empty data.
					Debug.LogError(result);
					callback.InvokeNotNull(CloudSyncStatus.Failed, String.Empty);
					return;
				}
				
				// On success the result is parsed as JSON, and its data field is passed on as the
				// save string.
				callback.InvokeNotNull(CloudSyncStatus.Success, new JSON(result).ToString("data"));
			});
		}

		public void Save(double playTime, string data, Action<bool> callback = null)
		{
			Remote.Send<SaveProgressMessage>((success, result) =>
			{
				callback.InvokeNotNull(success);
			});
		}

		public void Initialize()
		{
		}
	}
}
