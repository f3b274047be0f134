using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Game.Destructions;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Operations;
using static ValviNia.Game.Operations.DamageOperation;
using ValviNia.Model;
using ValviNia.Model.Boosters;
using Redist.Core;

namespace ValviNia.Game.Boosters
{
    public class Pin : BoosterBase
    {
        private readonly Field.Field _field;
        private readonly Grouper _grouper;
        private readonly Operator _operator;

        public Pin(Field.Field field, Operator @operator, Grouper grouper)
        {
            _field = field;
            _operator = @operator;
            _grouper = grouper;
        }

        public override int OpenLevel => 4;
        public override BoosterType Type => BoosterType.Pin;

        protected override Data Model => Root.Player.Boosters.Pin;

        protected override void UseInternal(Action callback) =>
            _operator
                .GetFactory<Factory>()
                .Create(new List<DestroyNode>
                    {
                        _grouper
                            .NewNode(_field
                                .GetSameColor(_field
                                    .GetAllCells()
                                    .Where(c => c.Bottom.With(i => i.State) != ItemState.Dead)
                                    .Where(c => c.Item is IColorable)
                                    .GroupBy(c => c.Item.As<IColorable>().With(colorable => colorable.Color))
                                    .OrderBy(c => c.Count())
                                    .Last()
                                    .Key))
                            .Do(node => node.Type = NodeType.VerticalRoll)
                    })
                .UpdateModel();
    }
}
