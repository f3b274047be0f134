/*
 * A booster that damages a fixed path of field cells in sequence. Initialize builds the path once
 * by walking from (6,7) and turning whenever the next coordinates are rejected by the field. Use
 * groups the cells on that path into one sequential destroy node, moves the first cell's item view
 * 2 units along negative Z and runs a damage operation on the node. The path must be built before
 * Use is called, and calling Initialize twice appends the path again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Game.Destructions;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Operations;
using ValviNia.Model;
using ValviNia.Model.Boosters;
using UnityEngine;

namespace ValviNia.Game.Boosters
{
    public class CookingTurner : BoosterBase
    {
        private readonly Field.Field _model;
        private readonly Field.Field.View _view;
        private readonly Grouper _grouper;
        private readonly List<Coords> _coords = new List<Coords>();
        private readonly Operator _operator;

        public CookingTurner(Field.Field model, Operator @operator, Grouper grouper, Field.Field.View view)
        {
            _model = model;
            _operator = @operator;
            _grouper = grouper;
            _view = view;
        }

        public override int OpenLevel
        {
            get { return 2; }
        }
        public override BoosterType Type
        {
            get { return BoosterType.Turner; }
        }
        protected override Data Model
        {
            get { return Root.Player.Boosters.Turner; }
        }

        public override void Initialize()
        {
            base.Initialize();
            // The walk moves by minus the step, so it starts toward decreasing y. Each turn
            // rotates the step (0,1) to (1,0), then (0,-1), then (-1,0), so the direction of
            // movement goes from -y to -x, then +y, then +x.
            var stepY = 1;
            var stepX = 0;
            var x = 6;
            var y = 7;
            for (var i = 0; i < 8 * 4; i++)
            {
                // On a rejected coordinate, the walk steps back onto the last valid cell, turns
                // and moves one cell in the new direction. This attempt still uses one of the 32
                // iterations without adding a cell, so fewer than 32 coordinates can be collected.
                if (!Field.Field.AreCoordsCorrect(x, y))
                {
                    x += stepX;
                    y += stepY;
                    var cache = stepY;
                    stepY = -stepX;
                    stepX = cache;
                    x -= stepX;
                    y -= stepY;
                    continue;
                }
                _coords.Add(new Coords(x, y));
                x -= stepX;
                y -= stepY;
            }
        }

        protected override void UseInternal(Action callback)
        {
            var node = _grouper.NewNode(_coords.Select(c => _model[c]));
            node.Type = NodeType.Sequential;
            var item = _view[_model[_coords[0]].Item];
            // The first item on the path is pushed 2 units along negative Z, so its depth differs
            // from that of the other items.
            item.SetLocalPosition(item.transform.localPosition - Vector3.forward * 2);
            var operation = _operator.GetFactory<DamageOperation.Factory>().Create(new List<DestroyNode>() { node });
            operation.UpdateModel();
        }
    }
}
