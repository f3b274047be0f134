/*
 * Fills the fields shared by every analytics event. Build version, install time and device id are
 * computed once at construction and cached in static fields. Balances, locale, level, stars, mode
 * and game count are read fresh from player and game state on each FillGeneric call. The
 * constructor must run before FillGeneric, or the cached fields are still unset.
 */
using System;
using System.Collections.Generic;
using ValviNia.Configurations;
using ValviNia.Game;
using ValviNia.Game.Boosters;
using ValviNia.Languages;
using ValviNia.Model;
using ValviNia.Rooms;
using ValviNia.Support;
using Redist.Core;
using Event = ValviNia.Analytics.Event;

namespace ValviNia.Analytics
{
    /// <summary>
    /// Заполняет повторяющиеся поля в ивентах
    /// </summary>
    public class Filler
    {
        static Config _config;
        static double _installTime;
        static string _androidID;
        static string _version;

        public Filler(Config config)
        {
            _config = config;
            Initialize();
        }

        /// <summary>
        /// Static, so it can be called without a Filler instance.
        /// </summary>
        public static void FillGeneric(Event @event)
        {
            @event.Version = _version;
            @event.InstallTime = _installTime;
            @event.AndroidID = _androidID;
            @event.BalanceCoin = Resource.Get(Resource.Type.Coins).ToInt();
            // The item balance is what Resource.Get returns for the Blender, Turner and Pin types
            // passed together.
            @event.BalanceItem = Resource.Get(new List<Resource.Type> { Resource.Type.Blender, Resource.Type.Turner, Resource.Type.Pin }).ToInt();
            @event.BalanceAttempts = Resource.Get(Resource.Type.Lives).ToInt();
            @event.Locale = Localization.CurrentLanguage.ToString();
            @event.MaxLevel = (int)Root.Player.Progress.Level; // same max available
            @event.Level = (int)Root.Player.Progress.Level;
            @event.LocationStarTotal = Root.Player.Progress.Points; // the amount of stars
            // Gives the mode name only inside the Game room; everywhere else the field is "N/A".
            @event.LocationMode = RoomManager.Current.With(r => r.Id) == RoomId.Game ? GameParameters.Mode.ToString() : "N/A";
            @event.GameCount = Root.Player.GamesPlayed;
        }

        /// <summary>
        /// Returns 0 when the stored install time is null or does not parse; otherwise returns its
        /// Unix timestamp.
        /// </summary>
        static double GetInstallTime()
        {
            DateTime installTime;
            return !DateTime.TryParse(Root.Player.InstallTime, out installTime) ? 0 : installTime.ToUnixTimeStamp();
        }

        void Initialize()
        {
            // BundleVersion and BundleVersionCode joined by a hyphen.
            _version = _config.BundleVersion + "-" + _config.BundleVersionCode;
            _androidID = DeviceInfo.AndroidId;
            _installTime = GetInstallTime();
        }
    }
}
