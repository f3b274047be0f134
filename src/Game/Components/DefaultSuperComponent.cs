/*
 * Holds an item's super type and shows it by setting the injected Animator's "SuperType" integer
 * and firing "Spawn". SetSuperType only stores the value, so RefreshGraphics must follow for it to
 * appear, and that only works while the object is active. On enable, the animator is given 0
 * instead of the stored type.
 */
using System.Collections;
using ValviNia.Game.Components.Interfaces;
using ValviNia.Game.Items.Model;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Components
{
	public class DefaultSuperComponent : MonoBehaviour, ISuperComponent
	{
		[Inject]
		private Animator _animator;

		public SuperType SuperType { get; private set; }

		public void Initialize()
		{
			SuperType = SuperType.Simple;
			RefreshGraphics();
		}

		public void SetSuperType(SuperType type)
		{
			SuperType = type;
		}

		public void RefreshGraphics()
		{
			if (!gameObject.activeInHierarchy || !gameObject.activeSelf) return;
			StartCoroutine(SetAnimation(false));
		}

		private void OnEnable()
		{
			StartCoroutine(SetAnimation(true));
		}

		private IEnumerator SetAnimation(bool reset = false)
		{
			// Waits until the end of the frame if the animator is missing or not yet initialized.
			// It gives up only if the animator is still null after that wait.
			if (_animator == null || !_animator.isInitialized)
			{
				yield return new WaitForEndOfFrame();
			}

			if (_animator == null) yield break;
			_animator.SetInteger("SuperType", reset ? 0 : (int)SuperType);
			_animator.SetTrigger("Spawn");
		}
	}
}
