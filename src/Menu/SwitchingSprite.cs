/*
 * Base class that switches an injected Image between its original sprite and a locked sprite. The
 * original is saved at injection, and when no locked sprite is assigned, both states show the
 * original.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.Menu
{
    public abstract class SwitchingSprite : MonoBehaviour
    {
        [SerializeField] private Sprite _lockedSprite;

        private Sprite _originalSprite;

        private Image _image;
        
        protected virtual void UpdateState(bool interactible)
        {
            _image.sprite = interactible ? _originalSprite : _lockedSprite;
        }

        [Inject]
        private void Construct(Image image)
        {
            _image = image;
            _originalSprite = _image.sprite;

            if (_lockedSprite == null)
                _lockedSprite = _originalSprite;
        }
    }
}
