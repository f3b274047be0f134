/*
 * Plate view that plays its explode sound as soon as the explosion starts and sets the break point
 * to 1, so the callback fires only when the clip ends.
 */
using System.Collections;
using ValviNia.Extensions;
using ValviNia.SoundFX;
using UnityEngine;

namespace ValviNia.Game.Items.View
{
    public class PlateView : ItemView
    {
        protected override IEnumerator AnimateExplosion(System.Action<ItemView> callback, float breakAnimationOn)
        {
            Sounds.Play(Track.Name.PlateExplode);
            return base.AnimateExplosion(callback, 1);
        }
    }
}
