/*
 * Keeps an item's colour and shows it by setting the injected Animator's "Color" integer and then
 * firing its "Spawn" trigger. SetColor does this at once on an active object, and OnEnable does it
 * at the end of the frame.
 */
using System.Collections;
using ValviNia.Game.Components.Interfaces;
using ValviNia.Game.Items.Model;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Components
{
	public class DefaultColorComponent : MonoBehaviour, IColorComponent
	{
		[Inject]
		private Animator _animator;

		public ItemColor Color { get; private set; }

		public void Initialize()
		{
			Color = ItemColor.None;
		}

		public void SetColor(ItemColor color)
		{
			Color = color;
			// StartCoroutine cannot run on an inactive GameObject. While the object is inactive
			// the colour is only stored, and OnEnable applies it later.
			if (!gameObject.activeInHierarchy || !gameObject.activeSelf) return;
			StartCoroutine(SetAnimation(false));
		}

		private void OnEnable()
		{
			StartCoroutine(SetAnimation());
		}

		private IEnumerator SetAnimation(bool waitForFrame = true)
		{
			if (waitForFrame) yield return new WaitForEndOfFrame();
			_animator.SetInteger("Color", (int) Color);
			_animator.SetTrigger("Spawn");
		}
	}
}
