/*
 * Wraps a Model.Settings object so that sound, music and language can be read and set, with each
 * setter writing through to the data and raising Changed. Initialize fills in a language from the
 * system only when none is stored, and InitializeOnPlatform forces English on two platforms.
 */
using System;
using ValviNia.Configurations;
using ValviNia.Extensions.Zenject;
using ValviNia.Languages;
using Zenject;
using Application = UnityEngine.Application;

namespace ValviNia
{
    public class Settings : IInitializable, IPlatformDependent
    {
        public Settings(Model.Settings data)
        {
            _data = data;
        }
        
        private readonly Model.Settings _data;

        public bool Sound
        {
            get => _data.Sound;
            set
            {
                _data.Sound = value;
                FireChanged();
            }
        }

        public Language Language
        {
            get => _data.Language;
            set
            {
                _data.Language = value;
                FireChanged();
            }
        }


        public bool Music
        {
            get => _data.Music;
            set
            {
                _data.Music = value;
                FireChanged();
            }
        }

        public event Action Changed;

        public void Initialize()
        {
            // For example, a Japanese system gives Jp, and any language other than Russian or
            // Japanese gives En.
            if (_data.Language != Language.None)
                return;
            
            Language = Application.systemLanguage switch
            {
                UnityEngine.SystemLanguage.Russian => Language.Ru,
                UnityEngine.SystemLanguage.Japanese => Language.Jp,
                _ => Language.En
            };
        }

        public void InitializeOnPlatform(Config.Platform type)
        {
            // This overwrites any stored or detected language and raises Changed.
            if (type == Config.Platform.GameRoomFree || type == Config.Platform.GameRoomPaid)
            {
                Language = Language.En;
            }
        }

        private void FireChanged()
        {
            // With no subscribers, nothing is invoked.
            Changed?.Invoke();
        }
    }
}
