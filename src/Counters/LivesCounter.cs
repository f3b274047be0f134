/*
 * Exposes the player's lives and raises OnChange when the player's lives data reports a change or
 * when this class adds a life. It also adds one life when the cooldown counter's Amount has
 * reached zero while lives are below MAX_LIVES. Initialize and Dispose pair both subscriptions.
 */
using System;
using ValviNia.Extensions;
using ValviNia.Model;
using ValviNia.Sprites;
using Redist.Core;
using Zenject;

namespace ValviNia.Counters
{
    public class LivesCounter : IChangable, IInitializable, IDisposable
    {
        private readonly LivesCooldownCounter _cooldown;

        public LivesCounter(LivesCooldownCounter cooldown)
        {
            _cooldown = cooldown;
        }

        public int Amount => Resource.Get(Resource.Type.Lives).ToInt();

        public event Action OnChange;

        public void Initialize()
        {
            Root.Player.Lives.OnLivesChange += OnChangeLives;
            _cooldown.OnChange += OnCooldownChange;
        }

        public void Dispose()
        {
            Root.Player.Lives.OnLivesChange -= OnChangeLives;
            _cooldown.OnChange -= OnCooldownChange;
        }

        private void OnChangeLives()
        {
            FireChangeEvent();
        }

        private void OnCooldownChange()
        {
            // The cooldown also reports 0 when lives are full, so the Amount < MAX_LIVES check stops
            // that from adding lives.
            if (_cooldown.Amount <= 0d && Amount < Constants.MAX_LIVES) AddLives(1);
        }

        private void AddLives(int amount)
        {
            // OnChange is raised here directly rather than waiting on OnLivesChange.
            Resource.AddModel(Resource.Type.Lives, amount);
            FireChangeEvent();
        }

        private void FireChangeEvent()
        {
            OnChange.InvokeNotNull();
        }
    }
}
