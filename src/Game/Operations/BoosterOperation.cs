/*
 * Operation that spends one booster in the model and plays its Spine animation in the view.
 * UpdateModel always queues itself with the Operator. It fires BoosterUsed and uses the booster
 * only if the booster is unlocked and has a positive amount. UpdateView finds the scene
 * BoosterView of the same type, plays its "animation" track once, and completes once the track
 * passes the view's ExecuteOnDelay fraction.
 */
using System;
using System.Collections;
using System.Linq;
using ValviNia.Extensions;
using ValviNia.Game.Boosters;
using ValviNia.Game.GUI;
using ValviNia.Game.Signals;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace ValviNia.Game.Operations
{
    public class BoosterOperation : Operation
    {
        private readonly Operator _operator;
        private readonly IBooster _booster;

        private float _animationDelay;
        private Action _callback;
        private BoosterUsed _boosterUsed;

        public BoosterOperation(IBooster booster, Operator @operator, BoosterUsed boosterUsed)
        {
            _booster = booster;
            _operator = @operator;
            _boosterUsed = boosterUsed;
        }

        public override void UpdateModel()
        {
            _operator.AddToVisualization(this);

            if (_booster.Locked)
                return;

            if (_booster.Amount <= 0)
                return;

            _boosterUsed.Fire(_booster);
            _booster.Use();
        }

        public override void UpdateView(Action callback = null)
        {
            // LINQ First throws if the scene has no BoosterView of this booster's type.
            var view = Object.FindObjectsOfType<BoosterView>().First(v => v.Type == _booster.Type);
            _callback = callback;
            _animationDelay = view.ExecuteOnDelay;
            view.Animation.gameObject.SetActive(true);

            // The polling coroutine runs on the BoosterView, so it stops if that object is
            // deactivated.
            view.StartCoroutine(WaitForEnd(view.Animation.AnimationState.SetAnimation(0, "animation", false)));
        }

        private IEnumerator WaitForEnd(TrackEntry entry)
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();

                // For example, with ExecuteOnDelay 0.6 both callbacks fire once 60% of the
                // animation has played, and the animation keeps running. The caller's callback
                // runs before the final one.
                if (entry.AnimationTime / entry.AnimationEnd < _animationDelay)
                    continue;

                _callback.InvokeNotNull();
                FireFinalCallback();

                break;
            }
        }

        public class Factory : Factory<IBooster, BoosterOperation>
        {

        }
    }
}
