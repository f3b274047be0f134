// Stand-in for GooglePlayGames.BasicApi.SavedGame (Google Play Games saved games): saves are kept in
// persistentDataPath/gpgs/saves.json (data and total played time per save name). Callbacks run at once.
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success = 1,
		AuthenticationError = -3
	}

	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime = 1
	}

	public interface ISavedGameMetadata
	{
		TimeSpan TotalTimePlayed { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		internal TimeSpan? PlayedTime;

		public class Builder
		{
			private TimeSpan? _playedTime;

			public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
			{
				_playedTime = playedTime;
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate { PlayedTime = _playedTime };
			}
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source,
			ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		void Delete(ISavedGameMetadata metadata);
	}

	// One stored save, as written to saves.json.
	internal class SavedGameRecord
	{
		public double PlayedMilliseconds;
		public byte[] Data = new byte[0];
	}

	internal class SavedGameMetadata : ISavedGameMetadata
	{
		internal string Filename;

		public TimeSpan TotalTimePlayed { get; internal set; }
	}

	internal class LocalSavedGameClient : ISavedGameClient
	{
		private const string FILE = "saves.json";
		private readonly PlayGamesPlatform _platform;

		internal LocalSavedGameClient(PlayGamesPlatform platform)
		{
			_platform = platform;
		}

		// Opens the named save; a name never saved opens as a new empty save.
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
			ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			// The source and resolutionStrategy arguments are ignored here, because only one local
			// copy exists. The plugin uses them to choose where to read from and how to settle
			// conflicting saves.
			if (!_platform.IsAuthenticated())
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}

			SavedGameRecord record;
			Saves().TryGetValue(filename, out record);
			callback(SavedGameRequestStatus.Success, new SavedGameMetadata
			{
				Filename = filename,
				TotalTimePlayed = TimeSpan.FromMilliseconds(record == null ? 0 : record.PlayedMilliseconds)
			});
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (!_platform.IsAuthenticated())
			{
				completedCallback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}

			SavedGameRecord record;
			Saves().TryGetValue(((SavedGameMetadata)metadata).Filename, out record);
			completedCallback(SavedGameRequestStatus.Success, record == null ? new byte[0] : record.Data);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!_platform.IsAuthenticated())
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}

			var meta = (SavedGameMetadata)metadata;
			var saves = Saves();
			var played = updateForMetadata.PlayedTime ?? meta.TotalTimePlayed;
			saves[meta.Filename] = new SavedGameRecord { PlayedMilliseconds = played.TotalMilliseconds, Data = updatedBinaryData };
			LocalStore.Write(FILE, saves);
			callback(SavedGameRequestStatus.Success, new SavedGameMetadata { Filename = meta.Filename, TotalTimePlayed = played });
		}

		public void Delete(ISavedGameMetadata metadata)
		{
			if (!_platform.IsAuthenticated())
				return;

			var saves = Saves();
			if (saves.Remove(((SavedGameMetadata)metadata).Filename))
				LocalStore.Write(FILE, saves);
		}

		private static Dictionary<string, SavedGameRecord> Saves()
		{
			return LocalStore.Read<Dictionary<string, SavedGameRecord>>(FILE);
		}
	}
}
