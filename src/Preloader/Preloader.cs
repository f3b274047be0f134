/*
 * Loading screen component that shows and hides its game object and drives a progress bar on a 0
 * to 100 scale.
 */
using System;
using ValviNia.Menu;
using UnityEngine;

namespace ValviNia.Preloader
{
	public class Preloader : MonoBehaviour
	{
		[SerializeField] private ProgressBar _progressBar;

		public void Show()
		{
			gameObject.SetActive(true);
			_progressBar.SetNewParams(0, 100, 0, null);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void Set(int progress, Action callback = null)
		{
			_progressBar.SetValue(progress, callback);
		}

		void Start()
		{
			// The bar is reset and the screen hidden at start, and it stays hidden until Show is
			// called.
			_progressBar.SetNewParams(0, 100, 0, null);
			Hide();
		}
	}
}
