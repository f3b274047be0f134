/*
 * Contract for handlers that give the reward for an IRewardTrigger.
 */
namespace ValviNia.Game.Rewards
{
    public interface IRewardHandler
    {
        void GiveReward(IRewardTrigger item);
    }
}
