/*
 * Each paw reward adds one Paw resource.
 */
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Rewards
{
    public class PawRewardHandler : RewardHandlerBase<Paw>
    {
        protected override void Give(Paw item)
        {
            Resource.AddModel(Resource.Type.Paw, 1);
        }
    }
}
