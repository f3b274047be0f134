/*
 * Regenerates lives over time on every Tick and publishes the seconds left until the next life.
 * When lives are at or above MAX_LIVES, Amount is set to 0. Otherwise each whole SECONDS_FOR_LIFE
 * period since the player's life timer adds a life, and the timer moves forward by exactly those
 * periods. Amount then becomes the time left in the current period, and OnChange fires on each
 * Tick.
 */
using System;
using ValviNia.Extensions;
using ValviNia.Model;
using Redist.Core;
using Zenject;

namespace ValviNia.Counters
{
    public class LivesCooldownCounter : IChangable, ITickable
    {
        public double Amount { get; private set; }

        public event Action OnChange;

        public void Tick()
        {
            if (Resource.Get(Resource.Type.Lives) >= Constants.MAX_LIVES)
            {
                Amount = 0;
                FireChangeEvent();
                return;
            }

            var lifeTimer = Root.Player.Lives.Timer;

            var dif = DateTime.UtcNow - lifeTimer;

            if (dif.TotalSeconds >= Constants.SECONDS_FOR_LIFE)
            {
                var lifesToGive = 0;
                // An elapsed time of 2.5 periods gives two lives and moves the timer forward two
                // periods. The half period already served still counts toward the next life.
                for (var i = Constants.SECONDS_FOR_LIFE; i <= dif.TotalSeconds; i += Constants.SECONDS_FOR_LIFE)
                {
                    lifesToGive++;
                    lifeTimer = lifeTimer.AddSeconds(Constants.SECONDS_FOR_LIFE);
                }

                // Lives come back up to 5 only; the period already running is kept.
                Resource.AddModel(Resource.Type.Lives, Math.Min(lifesToGive, Constants.MAX_LIVES - Resource.Get(Resource.Type.Lives).ToInt()));
                Root.Player.Lives.Timer = lifeTimer;
            }

            dif = lifeTimer.AddSeconds(Constants.SECONDS_FOR_LIFE) - DateTime.UtcNow;

            Amount = dif.TotalSeconds;

            FireChangeEvent();
        }

        public int GetFullCooldown() => 
            ((Constants.MAX_LIVES - Resource.Get(Resource.Type.Lives)) * Constants.SECONDS_FOR_LIFE - (int)(DateTime.UtcNow - Root.Player.Lives.Timer).TotalSeconds).ToInt();

        private void FireChangeEvent()
        {
            OnChange.InvokeNotNull();
        }
    }
}
