/*
 * GiveReward converts the generic trigger to type T with As and passes it to the subclass's Give.
 */
using Redist.Core;

namespace ValviNia.Game.Rewards
{
    public abstract class RewardHandlerBase<T> : IRewardHandler where T : class, IRewardTrigger
    {
        protected abstract void Give(T item);

        public void GiveReward(IRewardTrigger item)
        {
            Give(item.As<T>());
        }
    }
}
