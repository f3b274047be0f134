// Stand-in for Spine.Unity's SkeletonAnimation: a component that owns an AnimationState and advances it
// every frame by Time.deltaTime (no skeleton is drawn here).
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		private Spine.AnimationState _state;

		public Spine.AnimationState AnimationState
		{
			get { return _state ?? (_state = new Spine.AnimationState()); }
		}

		private void Update()
		{
			AnimationState.Update(Time.deltaTime);
		}
	}
}
