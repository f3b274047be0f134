/*
 * Declares a callback-based cloud store, where Load reports a CloudSyncStatus with a string and
 * Save may report success.
 */
using System;

namespace ValviNia.Model.CloudSaves
{
	public interface ICloudService
	{
		void Load(Action<CloudSyncStatus, string> callback);
		void Save(double playTime, string data, Action<bool> callback = null);
	}
}
