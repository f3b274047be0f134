/*
 * Each plate adds one point plus the game multiplier to the score: with a multiplier of 2, a plate
 * adds 3.
 */
using ValviNia.Game.Counters;
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Rewards
{
    public class PlateRewardHandler : RewardHandlerBase<Plate>
    {
        private readonly ScoresCounter _scores;

        public PlateRewardHandler(ScoresCounter scores)
        {
            _scores = scores;
        }

        protected override void Give(Plate item)
        {
            _scores.Amount += 1 + GameParameters.Multiplier;
        }
    }
}
