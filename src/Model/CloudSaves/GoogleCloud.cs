/*
 * Loads and saves through CloudSave. Empty cloud data is reported as Failed.
 */
using System;
using ValviNia.Extensions;
using static ValviNia.Model.Root;
using ValviNia.Social.GPGS;

namespace ValviNia.Model.CloudSaves
{
	public class GoogleCloud : ICloudService
	{
		public void Load(Action<CloudSyncStatus, string> callback)
		{
			CloudSave.Load((time, serialized) =>
			{
				if (string.IsNullOrEmpty(serialized))
				{
					callback.InvokeNotNull(CloudSyncStatus.Failed, string.Empty);
					return;
				}
				
				// Cloud data is passed on only when its play time exceeds the local one; cloud 120
				// against local 150 gives Success with empty data, so nothing is overwritten.
				callback.InvokeNotNull(
					CloudSyncStatus.Success,
					time > Root.Player.TimePlayed ? serialized : string.Empty);
			});
		}

		public void Save(double playTime, string data, Action<bool> callback = null)
			=> CloudSave.Save(playTime, data, callback);
	}
}
