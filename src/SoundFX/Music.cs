/*
 * Plays the looping main theme and adjusts its volume. Initialize loads the clip, makes it loop
 * and sets the volume from the music setting, but playback starts only with Enable. Mute ducks the
 * volume for a given time through a DOTween sequence, and a settings change kills any running duck
 * and fades the music in or out. All state is static, so the static calls work once Zenject has
 * created the instance.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Zenject;

namespace ValviNia.SoundFX
{
    public class Music : IInitializable, IDisposable
    {
        private const float DEFAULT_VOLUME = 1f;

        private static AudioSource _source;
        private static AudioClip _clip;
        private static Settings _settings;
        /// <summary>
        /// The running duck sequence, kept so that a new duck or a settings change can kill it.
        /// </summary>
        private static Sequence _sequense;

        public Music(AudioSource source, [Inject(Id = "MainTheme")] AudioClip clip, Settings settings)
        {
            _source = source;
            _clip = clip;
            _settings = settings;
        }

        /// <summary>
        /// Example: Mute(2) fades to 0.5 over 0.05 s, holds for 2 s, then fades back to 1 over 0.05
        /// s. A second call kills the first sequence and starts over, and with music off nothing
        /// happens.
        /// </summary>
        public static void Mute(float duration)
        {
            if (!_settings.Music)
                return;

            if (_sequense != null)
                _sequense.Kill();

            _sequense = DOTween.Sequence().Append(SetVolume(0.5f, 0.05f))
                .AppendInterval(duration)
                .Append(SetVolume(DEFAULT_VOLUME, 0.05f));
        }

        /// <summary>
        /// Enable only starts playback; with music off the volume is already zero.
        /// </summary>
        public static void Enable()
        {
            _source.Play();
        }

        public void Initialize()
        {
            _settings.Changed += SettingsOnChanged;

            _source.clip = _clip;
            _source.loop = true;
            _source.volume = _settings.Music ? DEFAULT_VOLUME : 0f;
        }

        public void Dispose()
        {
            _settings.Changed -= SettingsOnChanged;
        }

        private static Tweener SetVolume(float endValue, float duration)
        {
            return _source.DOFade(endValue, duration);
        }

        /// <summary>
        /// Fades the volume over 0.1 s instead of stopping playback. A running duck is killed
        /// first, so its last step cannot fade the music back in.
        /// </summary>
        private static void SettingsOnChanged()
        {
            var music = _settings.Music;

            if (_sequense != null)
                _sequense.Kill();

            SetVolume(music ? DEFAULT_VOLUME : 0f, 0.1f);
        }
    }
}
