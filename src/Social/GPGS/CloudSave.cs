/*
 * Loads, saves and deletes a single Google Play Games saved game named by SAVE_NAME. Every
 * operation first opens it with automatic conflict resolution that keeps the copy with the longest
 * play time. The read, commit or delete then happens in the open callback. Data is stored as UTF-8
 * text, and play time travels as milliseconds. Load and Save report failure through their
 * callbacks when SocialPlatform is not logged in, but Delete has no such check.
 */
using System;
using ValviNia.Model.Legacy.JSON;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;

namespace ValviNia.Social.GPGS
{
    public static class CloudSave
	{
    	private static string SAVE_NAME = "ValviNia";

		/// <summary>
		/// The callback gets played milliseconds and the saved text; empty text means nothing was
		/// read.
		/// </summary>
		public static void Load(Action<double, string> callback = null)
		{
			if (!SocialPlatform.Logined)
			{
				callback?.Invoke(0, string.Empty);
				return;
			}

			Open((status, meta) => ReadData(status, meta, callback));
		}

		public static void Save(double playTime, string data, Action<bool> callback = null)
		{
			if (!SocialPlatform.Logined)
			{
				callback?.Invoke(false);
				return;
			}

			Open((status, meta) => WriteData(status, meta, data, playTime, callback));
		}

		public static void Delete()
		{
			Open(ClearCloud);
		}

		private static void WriteData(SavedGameRequestStatus status,
			ISavedGameMetadata game, string data, double playTime, Action<bool> callback)
		{
			if (status != SavedGameRequestStatus.Success)
			{
				callback?.Invoke(false);
				return;
			}

			// Milliseconds become the snapshot's played time; for example, 90000 becomes 1.5
			// minutes. Later opens compare copies on this value under UseLongestPlaytime.
			var totalTimePlayed = TimeSpan.FromMilliseconds(playTime);
			var updatedMetadata = new SavedGameMetadataUpdate.Builder()
				.WithUpdatedPlayedTime(totalTimePlayed)
				.Build();
			PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, updatedMetadata, System.Text.Encoding.UTF8.GetBytes(data),
				(s, metadata) =>
				{
					// True only when the commit itself reports Success.
					callback?.Invoke(s == SavedGameRequestStatus.Success);
				});
		}

		private static void ClearCloud(SavedGameRequestStatus status, ISavedGameMetadata game)
		{
			// If the open fails, nothing is deleted and nothing is reported.
			if (status != SavedGameRequestStatus.Success) return;

			PlayGamesPlatform.Instance.SavedGame.Delete(game);
		}

		private static void Open(Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(SAVE_NAME,
				GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
				ConflictResolutionStrategy.UseLongestPlaytime, (status, meta) => callback?.Invoke(status, meta));
		}

		private static void ReadData(SavedGameRequestStatus status, ISavedGameMetadata game,
			Action<double, string> callback = null)
		{
			if (status != SavedGameRequestStatus.Success)
			{
				Debug.LogError("Error during opening + " + status);
				// Even on failure, the played time comes from the metadata when it exists,
				// otherwise 0, with empty data.
				callback?.Invoke(game?.TotalTimePlayed.TotalMilliseconds ?? 0, string.Empty);
				return;
			}

			PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game,
				(s, data) => OnReadComplete(s, game.TotalTimePlayed, data, callback));
		}

		private static void OnReadComplete(SavedGameRequestStatus status, TimeSpan playedTime, byte[] bytes,
			Action<double, string> callback = null)
		{
			if (status != SavedGameRequestStatus.Success)
			{
				Debug.LogError("Error during read + " + status);
				callback?.Invoke(0, string.Empty);
				return;
			}

			// Decoded as UTF-8 to match the encoding WriteData uses.
			var json = System.Text.Encoding.UTF8.GetString(bytes);
			callback?.Invoke(playedTime.TotalMilliseconds, json);
		}
	}
}
