/*
 * A shared base for boosters. The amount, the lock state and the unlock-shown flag are read from,
 * and written to, the model data that the subclass supplies. Use subtracts one of the matching
 * resource and then runs the subclass's effect. Initialize subscribes to the model's Change event
 * and raises it again as OnChange. Dispose removes that subscription, so the two calls must be
 * paired.
 */
using System;
using ValviNia.Model;
using ValviNia.Model.Boosters;
using Zenject;

namespace ValviNia.Game.Boosters
{
    public abstract class BoosterBase : IBooster, IInitializable, IDisposable, IChangable
    {
        public int Amount { get { return Model.Amount; } }

        public bool Locked { get { return Model.Locked; } }

        public bool WasUnlocked
        {
            get { return Model.WasUnlockShown; }
            set { Model.WasUnlockShown = value; }
        }

        public abstract int OpenLevel { get; }

        public abstract BoosterType Type { get; }
        protected abstract Data Model { get; }

        public event Action OnChange;

        public void Use(Action callback = null)
        {
            // The resource is reduced before the effect runs. Use itself checks neither Amount nor
            // Locked.
            Resource.AddModel(BoosterToResource(Type), -1);
            UseInternal(callback);
        }

        public virtual void Initialize()
        {
            Model.Change += OnModelChanged;
        }

        public virtual void Dispose()
        {
            Model.Change -= OnModelChanged;
        }

        protected abstract void UseInternal(Action callback);
        
        /// <summary>
        /// Only Turner, Pin and Blender map to a resource. Any other type throws here, before the
        /// resource changes or the effect runs.
        /// </summary>
        private Resource.Type BoosterToResource(BoosterType type)
        {
            switch (type)
            {
                case BoosterType.Turner:
                    return Resource.Type.Turner;
                case BoosterType.Pin:
                    return Resource.Type.Pin;
                case BoosterType.Blender:
                    return Resource.Type.Blender;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }

        private void OnModelChanged()
        {
            FireChangeEvent();
        }

        private void FireChangeEvent()
        {
            OnChange?.Invoke();
        }
    }
}
