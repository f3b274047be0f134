/*
 * Base for the granny characters. Awake fetches the Spine animation, Start subscribes to its
 * completion, and each completion starts the subclass's delayed periodic coroutine; Abort stops
 * the pending one.
 */
namespace ValviNia.Ambient
{
	using System.Collections;
	using Redist.Core;
	using Spine;
	using Spine.Unity;
	using UnityEngine;

	public abstract class Granny : MonoBehaviour
	{
		[SerializeField]
		protected string Periodic = "RouletteIdle";
		[SerializeField]
		protected float TimeBetweenPeriodics = 8;

		protected Coroutine Coroutine;
		protected SkeletonAnimation Animation;
		protected abstract IEnumerator PlayPeriodicWithDelay(float seconds);

		protected virtual void Start()
		{
			Animation.AnimationState.IfNotNull(s => s.Complete += OnTrackComplete);
		}
		
		protected virtual void OnDestroy()
		{
			Animation.AnimationState.IfNotNull(s => s.Complete -= OnTrackComplete);
		}

		protected virtual void OnTrackComplete(TrackEntry trackEntry)
		{
			PlayPeriodic();
		}
		
		protected void PlayPeriodic(int delay = -1)
		{
			// A delay of -1 means the serialized TimeBetweenPeriodics; any other value, 0
			// included, is used as the delay in seconds. Each call replaces the stored handle
			// without stopping an earlier coroutine.
			Coroutine = StartCoroutine(PlayPeriodicWithDelay(delay == -1 ? TimeBetweenPeriodics : delay));
		}

		protected void Abort()
		{
			if (Coroutine == null)
				return;

			StopCoroutine(Coroutine);
			Coroutine = null;
		}

		private void Awake()
		{
			Animation = GetComponent<SkeletonAnimation>();
		}
	}
}
