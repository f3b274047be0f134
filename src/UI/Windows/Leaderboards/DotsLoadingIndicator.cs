/*
 * Animated dots loading label. Awake hides it, and while it is active a looping DOTween sequence
 * runs the text tween to "...." over 1.5 s, then pauses 0.3 s. Disabling kills the sequence, and
 * activation clears the text first.
 */
using ValviNia.Extensions;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace ValviNia.UI.Windows.Leaderboards
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class DotsLoadingIndicator : MonoBehaviour
    {
        #region Private vars
        TextMeshProUGUI _text;

        Sequence _sequense = null;
        #endregion

        #region Public
        public void SetActive(bool active)
        {
            if (active && _text != null)
            {
                // _text is null before Awake, so an earlier call only toggles the object.
                _text.text = string.Empty;
            }

            gameObject.SetActive(active);
        }
        #endregion

        #region Private
        void Awake()
        {
            _text = GetComponent<TextMeshProUGUI>();
            SetActive(false);
        }

        void OnEnable()
        {
            _sequense = DOTween.Sequence()
                               .Append(_text.DoText("....", 1.5f))
                               .AppendInterval(0.3f)
                               .SetLoops(int.MaxValue);
        }

        void OnDisable()
        {
            // Guards against disabling before any sequence has been built.
            if(_sequense == null)
            {
                return;
            }

            _sequense.Kill();
            _sequense = null;
        }
        #endregion
    }
}
