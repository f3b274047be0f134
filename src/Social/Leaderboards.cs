/*
 * Gives the game static access to leaderboards, backed by whichever ILeaderboardsProvider the
 * container injects. The constructor stores the provider and config in static fields, so the
 * static methods work only after Zenject has built this object. With CloudSync off, GetRows
 * returns null and Post reports false without touching the provider. Between Initialize and
 * Dispose, the provider's BecameLeader events are relayed to the static event.
 */
using System;
using System.Collections.Generic;
using ValviNia.Configurations;
using ValviNia.Extensions;
using Zenject;

namespace ValviNia.Social
{
	public class LeaderboardInfo
	{
		public string ID;
		public string Name;
		public int Points;
		public int Rank;
	}

	public class Leaderboards : IInitializable, IDisposable
    {
        private static ILeaderboardsProvider _provider;
        private static Config _config;

        public Leaderboards(ILeaderboardsProvider provider, Config config)
        {
            _provider = provider;
            _config = config;
        }

        public static event Action<string> BecameLeader;

        public void Initialize()
        {
            _provider.BecameLeader += OnBecameLeader;
        }

        public void Dispose()
        {
            _provider.BecameLeader -= OnBecameLeader;
        }

		public static string Convert(LeaderboardsType type)
		{
			return _provider.Convert(type);
		}

		public static void GetRows(string id, Action<IEnumerable<LeaderboardInfo>> callback = null)
        {
			if (!_config.CloudSync)
			{
				// A null list tells the caller that no rows are available.
				callback.InvokeNotNull(null);
				return;
			}

			_provider.GetRows(id, callback);
        }

        public static void Post(LeaderboardsType id, int score, Action<bool> callback = null)
        {
			if (!_config.CloudSync)
			{
				callback.InvokeNotNull(false);
				return;
			}

			_provider.Post(id, score, callback);
        }

        private void OnBecameLeader(string id)
        {
            BecameLeader.InvokeNotNull(id);
        }
	}
}
