/*
 * Removes one life on each GameOver signal, except on the GameRoomPaid platform, where game over
 * costs nothing. The platform comes from InitializeOnPlatform. Until that call, _platform holds
 * the enum's default value. Listening lasts from Initialize to Dispose.
 */
using System;
using ValviNia.Configurations;
using ValviNia.Extensions.Zenject;
using Zenject;

namespace ValviNia.Game.Signals
{
    public class GameOverWatcher : IPlatformDependent, IInitializable, IDisposable
    {
        private readonly GameOver _gameover;
        private Config.Platform _platform;

        public GameOverWatcher(GameOver gameover)
        {
            _gameover = gameover;
        }

        public void InitializeOnPlatform(Config.Platform type)
        {
            _platform = type;
        }

        public void Initialize()
        {
            _gameover.Listen(OnGameOver);
        }

        public void Dispose()
        {
            _gameover.Unlisten(OnGameOver);
        }

        private void OnGameOver()
        {
            if (_platform == Config.Platform.GameRoomPaid)
                return;

            Resource.AddModel(Resource.Type.Lives, -1);
        }
    }
}
