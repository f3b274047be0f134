/*
 * Records one item's relocation to target coords and applies it separately to the model and the
 * view. UpdateModel sets the model position. UpdateView looks up the item's view, stores the new
 * coords on it, and tweens it if it is an IMovableView, otherwise it calls back at once. The
 * starting coords are captured at construction and used only by ToString.
 */
using System;
using ValviNia.Extensions;
using ValviNia.Game.Field;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using Zenject;

namespace ValviNia.Game
{
    public class Move
    {
        public readonly Item ItemModel;

        private readonly Coords _to;
        private readonly Field.Field.View _view;

        private Coords _from;

        /// <summary>
        /// Private so that instances come from Factory. Zenject supplies the Item and the target
        /// Coords, then injects the field view.
        /// </summary>
        private Move(Item itemModel, Coords to, Field.Field.View view)
        {
            _view = view;
            ItemModel = itemModel;
            _to = to;
            _from = ItemModel.Position;
        }

        public void UpdateView(Action callback, bool playOutBack)
        {
            // The view's Position is set to the target even when the view cannot move.
            var view = _view[ItemModel];
            var movable = view.SetPosition(_to) as IMovableView;

            if (movable != null)
                movable.Move(view.Position, playOutBack, callback);
            else
                callback.InvokeNotNull();
        }

        public void UpdateModel()
        {
            ItemModel.SetPosition(_to);
        }


        public override string ToString()
        {
            return _from + " to " + _to;
        }

        public class Factory : Factory<Item, Coords, Move>
        {

        }
    }
}
