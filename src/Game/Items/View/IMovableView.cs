/*
 * View contract moving to target Coords, with a playOutBack flag and a completion callback.
 */
using System;
using ValviNia.Game.Items.Model;

namespace ValviNia.Game.Items.View
{
    public interface IMovableView
    {
        void Move(Coords target, bool playOutBack, Action callback);
    }
}
