/*
 * A locking button that goes to the wheel room and is locked whenever the player's wheel reports
 * Locked. When locked, its target graphic keeps the original width but takes the label's preferred
 * height plus 20 to fit the locked message; when unlocked, the size saved in Awake is restored.
 * Each wheel data change plays a 0.2 s pop and applies the state again as the button shrinks back.
 */
using ValviNia.Model;
using ValviNia.Rooms;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.Menu
{
    [RequireComponent(typeof(UnityEngine.UI.Button))]
    public class WheelButton : LockingButton
    {
        private UnityEngine.Vector2 _originalSize;
        
        protected override void OnClick() => RoomManager.GoTo(RoomId.Wheel);

        protected override void OnDisable()
        {
            base.OnDisable();
            Root.Player.Wheel.OnDataChange -= OnDataChange;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Root.Player.Wheel.OnDataChange += OnDataChange;
        }

        protected override void UpdateState(bool interactible)
        {
            base.UpdateState(interactible);
            // This reads Text.preferredHeight after base.UpdateState has set the text, so the
            // height matches the message now shown.
            Button.targetGraphic.rectTransform.sizeDelta = interactible ? _originalSize : new UnityEngine.Vector2(_originalSize.x, Text.preferredHeight + 20f);
        }

        private void Awake()
        {
            _originalSize = Button.targetGraphic.rectTransform.sizeDelta;
        }

        private void OnDataChange()
        {
            transform.DOScale(1.2f, .2f);
            // The state update runs in OnStart of the delayed shrink, at the 0.2 s peak of the
            // pop.
            transform.DOScale(1f, .2f).SetDelay(.2f).OnStart(() => UpdateState(!Root.Player.Wheel.Locked));
        }
        
        private void Start() => UpdateState(!Root.Player.Wheel.Locked);
    }
}
