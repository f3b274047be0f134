/*
 * Wires the audio system into Zenject. It loads the SoundDatabase asset from Resources and derives
 * a title-to-track dictionary and the main theme clip from it. Sounds, its MatchSound and Music
 * are bound as eager singletons that receive those values. AudioSource is transient on a new
 * GameObject, so each injection gets its own source.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace ValviNia.SoundFX
{
    public class Installer : Installer<Installer>
    {
        public override void InstallBindings()
        {
            Container.Bind<AudioSource>()
                     .FromNewComponentOnNewGameObject()
                     .AsTransient();

            Container.Bind<SoundDatabase>()
                     .FromResource("SoundDatabase")
                     .AsSingle();

            Container.Bind<Dictionary<Track.Name, Track>>()
                     .FromMethod(FindAllTracks)
                     .AsSingle();

            // The MainTheme id matches Music's constructor parameter tagged with the same id, so
            // that parameter receives this clip.
            Container.Bind<AudioClip>()
                     .WithId("MainTheme")
                     .FromMethod(FindMainTheme);

            Container.BindInterfacesAndSelfTo<Sounds.MatchSound>()
                     .AsSingle()
                     .NonLazy();

            Container.BindInterfacesAndSelfTo<Sounds>()
                     .AsSingle()
                     .NonLazy();

            Container.BindInterfacesAndSelfTo<Music>()
                     .AsSingle()
                     .NonLazy();
        }

        private Dictionary<Track.Name, Track> FindAllTracks(InjectContext injectContext)
        {
            var database = Container.Resolve<SoundDatabase>();

            // ToDictionary throws if two tracks share a Title, so titles in the database must be
            // unique.
            return database == null
                       ? null
                       : database.Tracks.ToDictionary(track => track.Title, track => track);
        }

        private AudioClip FindMainTheme(InjectContext injectContext)
        {
            var database = Container.Resolve<SoundDatabase>();

            // Returns null when no track has the title named as MainTheme.
            var mainTheme = database.Tracks.FirstOrDefault(track => track.Title == database.MainTheme);

            return mainTheme != null ? mainTheme.ClipAsset : null;
        }
    }
}
