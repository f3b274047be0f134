/*
 * Rewards changed items. On each ItemModelChanged signal, an item that is an IRewardTrigger is
 * sent to the handler type mapped from its concrete type; that handler is resolved from the DI
 * container and given the trigger.
 */
using System;
using System.Collections.Generic;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Rewards;
using ValviNia.Game.Signals;
using Redist.Core;
using Zenject;

namespace ValviNia.Game.Watchers
{
    public class ItemDamageRewardsWatcher : IInitializable, IDisposable
    {
        private readonly DiContainer _container;
        private readonly ItemModelChanged _itemModelChanged;

        /// <summary>
        /// Lookup uses the exact runtime type, not a base type; a reward trigger whose type is
        /// missing here makes the indexer throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Type, Type> _rewarders = new Dictionary<Type, Type>
        {
            {typeof(Tile), typeof(TileRewardHandler)},
            {typeof(Plate), typeof(PlateRewardHandler)},
            {typeof(Paw), typeof(PawRewardHandler)}
        };

        public ItemDamageRewardsWatcher(DiContainer container, ItemModelChanged itemModelChanged)
        {
            _container = container;
            _itemModelChanged = itemModelChanged;
        }

        public void Initialize()
        {
            _itemModelChanged.Listen(OnItemChanged);
        }

        public void Dispose()
        {
            _itemModelChanged.Unlisten(OnItemChanged);
        }

        private void OnItemChanged(Item item)
        {
            var iRewardTrigger = item.As<IRewardTrigger>();

            if (iRewardTrigger == null)
            {
                return;
            }

            _container.Resolve(_rewarders[item.GetType()]).As<IRewardHandler>().GiveReward(iRewardTrigger);
        }
    }
}
