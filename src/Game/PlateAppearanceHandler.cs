/*
 * Makes a plate view visible, then over 0.7 s rotates it from 45 to zero, scales it from 0 to 1
 * with InOutBack and fades it in. Scale and fade start 0.05 s late.
 */
using ValviNia.Extensions;
using DG.Tweening;
using UnityEngine;

namespace ValviNia.Game
{
	public class PlateAppearanceHandler : AppearanceHandler
	{
		public override AppearanceHandler Handle(Items.View.ItemView itemView, System.Action callback)
		{
			itemView.BecomeVisible();

			Sequence = DOTween.Sequence()
				.Append(itemView.transform.SetRotation(45).DORotate(Vector3.zero, 0.7f))
				.Join(itemView.transform.SetScale(0).DOScale(1, 0.7f).SetEase(Ease.InOutBack).SetDelay(0.05f))
				.Join(itemView.gameObject.DoFade(0, 1, 0.7f).SetDelay(0.05f));

			return this;
		}

		/// <summary>
		/// Handle must run first, because it creates the Sequence this prepends to.
		/// </summary>
		public override AppearanceHandler SetDelay(float delay)
		{
			Sequence.PrependInterval(delay);
			return this;
		}
	}
}
