/*
 * Plays sound effects through one shared AudioSource and looping effects through a second. Play
 * does nothing until Enable has been called or while sound is off. A stackable track is blocked
 * from replaying for 0.2 s after it starts, and a Priority track ducks the music for its clip
 * length. MatchSound decides what a match plays: the queued titles if any were added, otherwise
 * the next of Match1 to Match5 in turn.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Debug = Redist.Core.Debug;
using Random = UnityEngine.Random;

namespace ValviNia.SoundFX
{
    //Playing sounds
    public class Sounds : IInitializable
    {
        private static AudioSource _source;
        private static AudioSource _loopSouce;
        private static Dictionary<Track.Name, Track> _tracks;
        private static Settings _settings;
        private static bool _enabled;
        /// <summary>
        /// Titles of stackable tracks that started within the last 0.2 s; a delayed callback
        /// removes each title.
        /// </summary>
        private static List<Track.Name> _currentlyPlaying = new List<Track.Name>();

        /// <summary>
        /// Each AudioSource parameter receives its own new source from the transient binding, so
        /// the loop source cannot cut off one-shots.
        /// </summary>
        Sounds(AudioSource source, Dictionary<Track.Name, Track> tracks, Settings settings, AudioSource loopSouce)
        {
            _source = source;
            _tracks = tracks;
            _settings = settings;
            _loopSouce = loopSouce;
        }

        public static void Enable()
        {
            _enabled = true;
        }

        public static void Play(Track.Name title)
        {
            if (!_enabled)
                return;

            if (!_settings.Sound)
                return;

            if (title == Track.Name.None)
                return;

            // A title missing from the dictionary throws KeyNotFoundException.
            Track track = _tracks[title];

            // Non-stackable tracks play on every call, overlapping copies of themselves.
            if (!track.Stackable)
            {
                Play(track);
                return;
            }

            if (_currentlyPlaying.Contains(title))
                return;

            _currentlyPlaying.Add(title);

            Play(track);

            // Example: three calls for one stackable title within 0.2 s play it once, and a call
            // after the delayed removal plays it again.
            DOTween.Sequence()
                   .AppendInterval(0.2f)
                   .AppendCallback(() => _currentlyPlaying.Remove(title));
        }

        public static void PlayWithDelay(Track.Name title, float delay)
        {
            if (!_settings.Sound)
                return;

            if (title == Track.Name.None)
                return;

            // The sound setting is checked now and again by Play when the delay ends, so turning
            // sound off in between still silences it.
            DOTween.Sequence()
                   .AppendInterval(delay)
                   .AppendCallback(() => Play(title));
        }

        public static void PlayLoop(Track.Name title)
        {
            if (!_settings.Sound)
                return;

            if (title == Track.Name.None)
                return;

            // The Enable flag is not checked here, and assigning a new clip replaces any loop
            // already playing.
            _loopSouce.clip = _tracks[title].ClipAsset;
            _loopSouce.loop = true;
            _loopSouce.Play();
        }

        public static void StopLoop()
        {
            _loopSouce.Stop();
        }

        public void Initialize()
        {
            StopLoop();

            _source.clip = null;
        }

        private static void Play(Track track)
        {
            // The duck lasts the clip length in seconds, so the music returns to full volume as
            // the effect ends.
            if (track.Priority)
                Music.Mute(track.ClipAsset.length);

            _source.PlayOneShot(track.ClipAsset, track.Volume);
        }

        #region Other Classes

        public class MatchSound
        {
            private static int _count;

            private static List<Track.Name> _tracksInternal = new List<Track.Name>();
            private static bool _containsOthers;

            /// <summary>
            /// Queued titles replace the counter sound on the next Play.
            /// </summary>
            public static void Add(Track.Name title)
            {
                _containsOthers = true;

                _tracksInternal.Add(title);
            }

            /// <summary>
            /// Example: with nothing queued, successive calls play Match1 through Match5, then
            /// Match1 again, and ResetSimple makes the next one Match1. Playing queued titles
            /// leaves the counter unchanged.
            /// </summary>
            public static void Play()
            {
                if (!_containsOthers)
                {
                    if (++_count > 5)
                        _count = 1;

                    // Enum.Parse throws if Track.Name has no member with the built name.
                    Sounds.Play((Track.Name) Enum.Parse(typeof(Track.Name), "Match" + _count));
                }
                else
                {
                    foreach (var name in _tracksInternal)
                    {
                        Sounds.Play(name);
                    }

                    // The queue is cleared after playing, so each added title plays once.
                    _tracksInternal.Clear();

                    _containsOthers = false;
                }
            }

            public static void ResetSimple()
            {
                _count = 0;
            }
        }

        #endregion
    }
}
