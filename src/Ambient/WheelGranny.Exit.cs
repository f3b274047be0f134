namespace ValviNia.Ambient
{
	using System;
	using DG.Tweening;

	public partial class WheelGranny
	{
		/// <summary>
		/// The outro: no more periodics, then it slides back down the 400 units it came up on entry
		/// and lets the room go.
		/// </summary>
		private void OnExitRoom(Action action)
		{
			Abort();
			transform.DOLocalMoveY(transform.localPosition.y - 400, 0.5f).SetEase(Ease.InBack).OnComplete(() => action());
		}
	}
}
