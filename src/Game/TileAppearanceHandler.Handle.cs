using System;
using ValviNia.Extensions;
using ValviNia.Game.Items.View;
using DG.Tweening;

namespace ValviNia.Game
{
	/// <summary>
	/// Scales a tile or paw into view over 0.5 s.
	/// </summary>
	public partial class TileAppearanceHandler
	{
		public override AppearanceHandler Handle(ItemView itemView, Action callback)
		{
			itemView.BecomeVisible();

			Sequence = DOTween.Sequence()
				.Append(itemView.transform.SetScale(0).DOScale(1, 0.5f).SetEase(Ease.OutBack))
				.AppendCallback(() => callback.InvokeNotNull());

			return this;
		}
	}
}
