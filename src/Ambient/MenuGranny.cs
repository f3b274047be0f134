/*
 * Menu granny who peeks in only in the Wheel room. Entering that room starts a periodic at once,
 * while a window opening or a switch to another room hides her and stops the schedule. Closing a
 * window in the Wheel room resumes after the full interval. Each periodic hides her, waits, slides
 * her back and plays the next of two alternating animations.
 */
namespace ValviNia.Ambient
{
	using System.Collections;
	using DG.Tweening;
	using Redist.Core;
	using Rooms;
	using Rooms.Signals;
	using Spine;
	using UI.Windows;
	using UnityEngine;
	using Zenject;

	public class MenuGranny :Granny
	{
		public bool Active = true;
		
		private int _periodicNumber = 2;
		private float _origin;
		
		[Inject] private RoomChanged _roomChanged = default(RoomChanged);
		[Inject] private Signals.WindowOpen _windowOpen = default(Signals.WindowOpen);
		[Inject] private Signals.WindowClose _windowClose = default(Signals.WindowClose);
		
		public void Play(int delay)
		{
			// Skipped while a coroutine handle is held; only Abort clears the handle, so Stop must
			// come before a new Play can start.
			if (Active && Coroutine == null)
				PlayPeriodic(delay);
		}

		public void Stop()
		{
			Abort();
			Hide();
		}

		protected override void Start()
		{
			base.Start();
			_windowOpen.Listen(OnWindowOpen);
			_windowClose.Listen(OnWindowClose);
			_roomChanged.Listen(OnRoomChanged);
			_origin = transform.localPosition.y + 10f;
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			_windowOpen.Unlisten(OnWindowOpen);
			_windowClose.Unlisten(OnWindowClose);
			_roomChanged.Unlisten(OnRoomChanged);
		}

		protected override IEnumerator PlayPeriodicWithDelay(float seconds)
		{
			Hide();
			yield return new WaitForSeconds(seconds);
			Show();
			
			var animationName = Periodic + _periodicNumber;
			// Alternates starting from 2. The first run plays Periodic2 and flips to 1, so the
			// dust sound goes with Periodic2; the next run plays Periodic1 without sound.
			_periodicNumber = _periodicNumber == 1 ? 2 : 1;
			
			if (_periodicNumber == 1)
				SoundFX.Sounds.PlayWithDelay(SoundFX.Track.Name.GrannyDust, 3.6f);

			Animation.AnimationState.IfNotNull(s => s.SetAnimation(0, animationName, false));
		}

		private void OnWindowOpen(Window window)
		{
			Stop();
		}
		
		private void OnWindowClose(Window window)
		{
			if (RoomManager.Current.Id != RoomId.Wheel)
				return;
			
			Play((int)TimeBetweenPeriodics);
		}

		private void OnRoomChanged(RoomId room)
		{
			if (room == RoomId.Wheel)
			{
				Play(0);
				return;
			}
			
			Stop();
		}

		private void Hide()
		{
			Animation.AnimationState.IfNotNull(s => s.TimeScale = 0);
			// Freezes the animation with TimeScale 0 and slides to 10 in the Cat room or -10
			// elsewhere; Show returns her to 10 above the starting height.
			transform.DOLocalMoveY(RoomManager.Current.Id == RoomId.Cat ? 10 : -10, 0.5f).SetEase(Ease.InBack);
		}
		
		private void Show()
		{
			Animation.AnimationState.IfNotNull(s => s.TimeScale = 1);
			transform.DOLocalMoveY(_origin, 0.5f).SetEase(Ease.OutBack);
			
		}
	}
}
