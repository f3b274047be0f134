/*
 * Exposes the player's Paw amount and raises OnChange whenever the player's currency data changes,
 * between Initialize and Dispose.
 */
using System;
using ValviNia.Extensions;
using ValviNia.Model;
using Redist.Core;
using Zenject;

namespace ValviNia.Counters
{
    public class PawsCounter : IChangable, IInitializable, IDisposable
    {
        public int Amount => Resource.Get(Resource.Type.Paw).ToInt();

        public event Action OnChange;

        public void Initialize()
        {
            // Any currency change triggers OnChange, not only changes to paws.
            Root.Player.Currency.OnDataChange += OnDataChange;
        }

        public void Dispose()
        {
            Root.Player.Currency.OnDataChange -= OnDataChange;
        }

        private void OnDataChange() => FireChangeEvent();

        private void FireChangeEvent()
        {
            OnChange.InvokeNotNull();
        }
    }
}
