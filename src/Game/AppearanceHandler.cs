/*
 * Base for appearance animations: Handle builds the tween Sequence for a view and returns itself,
 * so SetDelay can be chained on.
 */
using System;
using ValviNia.Game.Items.View;
using DG.Tweening;

namespace ValviNia.Game
{
    public abstract class AppearanceHandler
    {
        public Sequence Sequence { get; protected set; }

        public abstract AppearanceHandler Handle(ItemView itemView, Action callback);
        
        public abstract AppearanceHandler SetDelay(float delay);
    }
}
