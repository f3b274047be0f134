/*
 * Starts hidden at scale zero. On Dispose, each child shrinks with an ease-in-back, its height
 * after a 0.2 s delay and its width over 0.8 s, and the callback is called once.
 */
using System;
using ValviNia.Extensions;
using DG.Tweening;
using UnityEngine;
using Ease = DG.Tweening.Ease;

namespace ValviNia.UI
{
    public class ElementsRoot : MonoBehaviour
    {
        public void Dispose(Action callback)
        {
            // Shared by all the children's completions, so the callback fires once, when the first
            // width tween ends; with no children it never fires.
            var sent = false;
            foreach (Transform trsInner in transform)
            {
                trsInner.DOScaleY(0, .6f)
                    .SetEase(Ease.InBack)
                    .SetDelay(.2f);

                trsInner.DOScaleX(0, .8f)
                    .SetEase(Ease.InBack)
                    .OnComplete(() =>
                    {
                        if (callback == null || sent)
                        {
                            return;
                        }

                        sent = true;
                        callback();
                    });
            }
        }

        private void Awake()
        {
            Hide();
        }

        public void Hide()
        {
            transform.SetScale(0);
        }
    }
}
