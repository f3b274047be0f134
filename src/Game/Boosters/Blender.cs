/*
 * A booster that shuffles the field: using it creates a shuffle operation from the operator,
 * updates that operation's model and then invokes the callback at once. It reports open level 12
 * and reads its data from the player's blender booster model.
 */
using System;
using ValviNia.Game.Operations;
using ValviNia.Model;
using ValviNia.Model.Boosters;

namespace ValviNia.Game.Boosters
{
    public class Blender : BoosterBase
    {
        private Operator _operator;

        public Blender(Operator @operator)
        {
            _operator = @operator;
        }

        public override int OpenLevel
        {
            get { return 12; }
        }

        public override BoosterType Type
        {
            get { return BoosterType.Blender; }
        }

        protected override Data Model
        {
            get { return Root.Player.Boosters.Blender; }
        }

        protected override void UseInternal(Action callback)
        {
            _operator.GetFactory<ShuffleOperation.Factory>().Create().UpdateModel();
            // The callback runs right after the model update returns, with no wait for anything
            // that happens later.
            callback?.Invoke();
        }
    }
}
