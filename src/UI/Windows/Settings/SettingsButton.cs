/*
 * Lets the player drag the settings handle, a jointed physics body. Once the joint is stretched,
 * the drag pulls the settings window along, and releasing the mouse toggles the window.
 */
using UnityEngine;
using Zenject;

namespace ValviNia.UI.Windows.Settings
{
    public class SettingsButton : MonoBehaviour
    {
        [SerializeField] private DistanceJoint2D _distanceJoint;
        [SerializeField] private Rigidbody2D _rigidBody;

        [Inject] private SettingsWindow _settingsWindow;

        private void OnMouseDrag()
        {
            var mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var direction     = (Vector2)mousePosition - _rigidBody.position;
            // This equals the direction itself, so the impulse grows with the distance to the
            // cursor.
            var force         = direction.normalized * direction.magnitude;

            _rigidBody.AddForce(force, ForceMode2D.Impulse);

            var connectedAnchorWorldPosition = _distanceJoint.connectedBody.transform
                                                             .TransformPoint(_distanceJoint.connectedAnchor);
            var anchorWorldPosition = _rigidBody.transform.TransformPoint(_distanceJoint.anchor);

            // There is no pull until the two anchors are at least the joint distance apart.
            if (Vector2.Distance(connectedAnchorWorldPosition, anchorWorldPosition) < _distanceJoint.distance)
                return;

            // Only the vertical part is passed, clamped to -8..8, so a force y of 12 pulls by 8.
            _settingsWindow.Pull(new Vector2(0, Mathf.Clamp(force.y, -8, 8)));
        }

        private void OnMouseUp()
        {
            // Runs on every release over the handle, including the end of a drag.
            _settingsWindow.Toggle();
        }
    }
}
