/*
 * Splash that fades a sprite in from transparent while growing it from three quarters of its size
 * back to full size, both over three seconds, then calls the given callback.
 */
using ValviNia.Extensions;
using DG.Tweening;
using UnityEngine;

namespace ValviNia.Splashes
{
	public class AnimatedSplash : Splash
	{
		[SerializeField] private SpriteRenderer _sprite;

		private Vector3 _originalScale;

		public override void Play(System.Action callback = null)
		{
			Refresh();

			_sprite.transform.DOScale(_originalScale, 3f);
			_sprite.DOFade(1f, 3f).OnComplete(() => { callback?.Invoke(); });
		}

		private void Awake()
		{
			// Captured before Start's Refresh shrinks the sprite, so Play can tween back to the
			// authored scale.
			_originalScale = _sprite.transform.localScale;
		}

		private void Start()
		{
			Refresh();
		}

		private void Refresh()
		{
			_sprite.SetAlpha(0);
			_sprite.transform.SetScale(_originalScale.x * 0.75f);
		}
	}
}
