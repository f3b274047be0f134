/*
 * Adds the tile's cost plus the game multiplier to the score, except in TimeTrial mode, which
 * gives no tile score. A tile costing 5 with multiplier 2 adds 7.
 */
using ValviNia.Game.Counters;
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Rewards
{
    public class TileRewardHandler : RewardHandlerBase<Tile>
    {
        private readonly ScoresCounter _scores;

        public TileRewardHandler(ScoresCounter scores)
        {
            _scores = scores;
        }

        protected override void Give(Tile item)
        {
            if (GameParameters.Mode == GameMode.TimeTrial)
                return;

            _scores.Amount += item.Cost + GameParameters.Multiplier;
        }
    }
}
