/*
 * Wheel-room granny who reacts to spins. A roll start loops the roll animation and a roll end
 * plays the win or lose animation. After any other animation completes, she loops idle, fires
 * GrannyIsIdle and schedules the next periodic. On start she slides up from 400 units below her
 * placed height.
 */
namespace ValviNia.Ambient
{
	using System.Collections;
	using DG.Tweening;
	using Rooms.Signals;
	using Spine;
	using UI.Wheel;
	using UI.Wheel.Signals;
	using UnityEngine;
	using Zenject;
	using Wheel = UI.Wheel.Wheel;

	[RequireComponent(typeof(Spine.Unity.SkeletonAnimation))]
	public partial class WheelGranny : Granny
	{
		[Inject] private RollBegin _rollBegin;
		[Inject] private RollEnd _rollEnd;
		[Inject] private GrannyIsIdle _grannyIdle;
		[Inject] private RollButton _rollButton;
		[Inject] private RoomExitRequest _exitRoom;
		
		private const string LOSE = "RouletteLose";
		private const string WIN = "RouletteWin";
		private const string ROLL = "RouletteRoll";
		private const string IDLE = "RouletteIdle0";

		protected override void Start()
		{
			base.Start();
			_rollBegin.Listen(OnRollBegin);
			_exitRoom.Listen(OnExitRoom);
			_rollEnd.Listen(OnRollEnd);
			var y = transform.localPosition.y;
			transform.localPosition -= new Vector3(0, 400, 0);
			transform.DOLocalMoveY(y, 0.5f).SetEase(Ease.OutBack);
			PlayPeriodic((int)TimeBetweenPeriodics);
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			_rollBegin.Unlisten(OnRollBegin);
			_exitRoom.Unlisten(OnExitRoom);
			_rollEnd.Unlisten(OnRollEnd);
		}

		protected override void OnTrackComplete(TrackEntry trackEntry)
		{
			// The looping idle's and roll's own completions are ignored, or each loop would schedule
			// another periodic and a spin would turn idle before its result.
			if (trackEntry.animation.Name == IDLE || trackEntry.animation.Name == ROLL)
				return;

			base.OnTrackComplete(trackEntry);
			Animation.AnimationState.SetAnimation(0, IDLE, true);
			_grannyIdle.Fire();
		}

		private void OnRollEnd(Wheel.Reward reward)
		{
			// Empty1 and Empty2 count as losses; every other reward plays the win animation.
			PlayAnimation(reward == Wheel.Reward.Empty2 || reward == Wheel.Reward.Empty1 ? LOSE : WIN);
		}
		
		protected override IEnumerator PlayPeriodicWithDelay(float seconds)
		{
			yield return new WaitForSeconds(seconds);
			// Range(0, 100) gives 0 to 99, so the values 0 to 29 pick periodic 1, a 30 percent
			// chance.
			var periodicNumber = Random.Range(0, 100) < 30 ? 1 : 2; 
			// With the default Periodic, the names are RouletteIdle1 or RouletteIdle2, which the
			// completion filter does not confuse with the looping RouletteIdle0.
			var animationName = Periodic + periodicNumber;

			// Periodic 1 also tilts the roll button 5 degrees and back after 3 seconds, with its
			// down and up sounds on the same timing.
			if (periodicNumber == 1)
			{
				SoundFX.Sounds.Play(SoundFX.Track.Name.WheelSpinButtonDown);
				SoundFX.Sounds.PlayWithDelay(SoundFX.Track.Name.WheelSpinButtonUp, 3);
				_rollButton.transform.DORotate(Vector3.forward * 5, 0.2f);
				_rollButton.transform.DORotate(Vector3.zero, 0.2f).SetDelay(3);
			}
			else
			{
				SoundFX.Sounds.Play(SoundFX.Track.Name.GrannyGoggles);
			}
			
			Animation.AnimationState.SetAnimation(0, animationName, false);
		}

		private void PlayAnimation(string animationName, bool loop = false)
		{
			// Cancels any pending periodic so it cannot override a roll, win or lose animation.
			Abort();
			Animation.AnimationState.SetAnimation(0, animationName, loop);
		}

		private void OnRollBegin()
		{
			PlayAnimation(ROLL, true);
		}
	}
}
