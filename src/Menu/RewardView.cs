/*
 * Shows the reward for a given level using the injected Levels table: the sprite is looked up by
 * the entry's key, and the amount comes from its value. Init applies the reward at once. Change
 * updates the lock and amount at once but animates the image: it grows and fades out over 0.5 s,
 * swaps the sprite when fully faded, then from 0.6 s shrinks back and fades in, and calls the
 * callback at the end.
 */
using System;
using ValviNia.Counters;
using ValviNia.Sprites;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.Menu
{
    public class RewardView : MonoBehaviour
    {
        [SerializeField] private GameObject _lock;
        [SerializeField] private TextMeshProUGUI _amount;
        [SerializeField] private Image _image;
        
        [Inject] private Levels _levels;

        public void Init(int level)
        {
            var value = _levels[level].Value;
            
            _image.sprite = SpriteCollection.Get<Levels.Reward>(_levels[level].Key);
            _amount.text = value.ToString();
            // The amount label shows only for values above 1, and the lock shows only for negative
            // values, so a value of 0 or 1 shows neither.
            _amount.gameObject.SetActive(value > 1);
            _lock.SetActive(value < 0);
        }
        
        public void Change(int level, Action callback = null)
        {
            var value = _levels[level].Value;
            
            var sprite = SpriteCollection.Get<Levels.Reward>(_levels[level].Key);
            _lock.SetActive(value < 0);
            _amount.text = value.ToString();
            _amount.gameObject.SetActive(value > 1);
            
            _image.transform.DOScale(1.5f, .5f);
            // The sprite is assigned when the fade-out finishes, so the swap happens while the
            // image is invisible.
            _image.DOFade(0, .5f).OnComplete(() => _image.sprite = sprite);

            _image.transform.DOScale(1f, .5f).SetDelay(.6f);
            // The callback runs only after the fade back in, about 1.1 s after Change was called.
            _image.DOFade(1, .5f).SetDelay(.6f).OnComplete(() => callback?.Invoke());
        }
    }
}
