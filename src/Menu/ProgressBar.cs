/*
 * An animated fill bar with a number label that counts along with it. Values are mapped into the
 * 0..1 range over the current min..max. SetValue animates both the fill and the label from the
 * previous value, SetImmediate jumps straight to a value, and Refresh fades the image out and then
 * resets it empty at full alpha. When _format is set, Awake records how many characters come
 * before '{' and after '}', so the label can be read back as an int while it animates.
 */
using System;
using ValviNia.Extensions;
using DG.Tweening;
using Redist.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.Menu
{
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private TextMeshProUGUI _text;
        [SerializeField] private string _format;

        private float _max;
        private float _min;
        private float _value;
        private int _leftBorder;
        private int _rightBorder;

        /// <summary>
        /// The getter removes the fixed prefix and suffix of _format before parsing. For example,
        /// with the format "Lv {0}!" the left border is 3 and the right border is 1, so the text
        /// "Lv 12!" becomes "12!", then "12", which parses to 12.
        /// </summary>
        private int TextView
        {
            get
            {
                var value = _text.text;

                if(string.IsNullOrEmpty(_format))
                    return int.Parse(value);

                var cut = value.Remove(0, _leftBorder);
                value = cut.Remove(cut.Length - _rightBorder);
                
                return int.Parse(value);
            }
            set
            {
                _text.text = string.IsNullOrEmpty(_format) 
                    ? value.ToString() 
                    : string.Format(_format, value);
            }
        }

        public void Refresh(Action callback = null)
        {
            _image.DOFade(0, .5f).OnComplete(()=> 
            {
                _image.fillAmount = 0;
                _image.SetAlpha(1);
                callback?.Invoke();
            });
        }
        
        public void SetNewParams(int min, float max, int value, Action callback = null)
        {
           _min = min;
            _max = max;
            
            SetValue(value, callback);
        }
        
        public void SetValue(int value, Action callback = null)
        {
            // Both values become fractions of the range. For example, with min 0, max 100, a
            // previous value of 20 and a new value of 70, the fill animates from 0.2 to 0.7.
            var startValue = (_value - _min) / (_max - _min);
            var endValue = (value - _min) / (_max - _min);
            // The duration in seconds equals the end fraction, so animating to 0.7 takes 0.7 s and
            // animating to 0 is instant.
            var tweenDuration = endValue * 1; 
            
            _image.fillAmount = startValue;

            // The label is set back to the previous value before _value is overwritten, so the
            // count starts from the old number.
            TextView = _value.ToInt();
            _value = value;
            
            // Each step of this tween reads the label through TextView's parser and writes it back
            // formatted.
            DOTween.To(()=> TextView, newValue => TextView = newValue, value, tweenDuration);
            _image.DOFillAmount(endValue, tweenDuration).SetEase(Ease.InOutSine).OnComplete(() => callback?.Invoke());
        }

        public void SetImmediate(float min, float max, float value)
        {
            _min = min;
            _max = max;
            float normalizedValue = (value - _min) / (_max - _min);
            _value = value;
            TextView = value.ToInt();
            _image.fillAmount = normalizedValue;
        }

        private void Awake()
        {
            if(string.IsNullOrEmpty(_format))
                return;

            _leftBorder = _format.IndexOf('{');
            // Counts the characters after the first '}', which are the suffix that the TextView
            // getter removes.
            _rightBorder = _format.Length - _format.IndexOf('}') - 1;
        }
    }
}
