/*
 * Pops an element in with an elastic scale, playing the button-appear sound if it has a Button,
 * waits a delay set by Order before the tween starts, and then calls back; Hide sets its scale to
 * zero.
 */
using System;
using ValviNia.Extensions;
using ValviNia.SoundFX;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.UI
{
    public class AnimatedAppearance : MonoBehaviour
    {
        public int Order;

        public void Appear(Action callback)
        {
            if (GetComponent<Button>() != null)
            {
                Sounds.Play(Track.Name.ButtonAppear);
            }

            // Order 4 gives 0.2 s; a delay under 0.1 s in size, such as Order 0 or 1, is raised to
            // 0.1 s.
            var delay = Order * .05f;
            transform.DoScaleFastElastic(.3f)
                .AppendCallback(() =>
                {
                    callback?.Invoke();
                })
                .PrependInterval(Math.Abs(delay)<.1f ? .1f : delay);
        }

        public void Hide()
        {
            transform.SetScale(0);
        }
    }
}
