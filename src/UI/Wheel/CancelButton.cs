/*
 * Exits the room when clicked and gets out of the way during a wheel roll. On RollBegin it shrinks
 * to scale (0,0,1); on GrannyIsIdle it grows back to full scale and re-enables the Button. The
 * click listener and both signal subscriptions last only while the object is enabled.
 */
using ValviNia.Rooms;
using ValviNia.UI.Wheel.Signals;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Ease = DG.Tweening.Ease;

namespace ValviNia.UI.Wheel
{
    [RequireComponent(typeof(Button))]
    public class CancelButton : MonoBehaviour
    {
        [Inject] private RollBegin _rollBegin;

        [Inject] private GrannyIsIdle _grannyIdle;

        private Button _button;

        private void Awake()
        {
            _button = GetComponent<Button>();
        }

        private void OnEnable()
        {
            _button.onClick.AddListener(OnClick);
            _rollBegin.Listen(OnRollBegin);
            _grannyIdle.Listen(OnGrannyIdle);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveAllListeners();
            _rollBegin.Unlisten(OnRollBegin);
            _grannyIdle.Unlisten(OnGrannyIdle);
        }

        private void OnRollBegin()
        {
            // Vector3.forward keeps z at 1 while x and y go to zero, so the button collapses flat
            // on screen.
            transform.DOScale(Vector3.forward, .6f)
                .SetEase(Ease.InBack);
        }

        private void OnGrannyIdle()
        {
            // The Button component is enabled again only after the grow-in finishes.
            transform.DOScale(Vector3.one, .6f)
                .SetEase(Ease.OutBack)
                .OnComplete(() => { _button.enabled = true; });
        }

        private void OnClick()
        {
            RoomManager.Exit();
        }
    }
}
