/*
 * Spawns the splash prefab, collects its Splash components into a stack and plays them one at a
 * time, each Play getting PlayNext as its callback. When the stack is empty it shows the preloader
 * and hands it a callback that loads scene build index 1.
 */
using System.Linq;
using System.Collections.Generic;
using ValviNia.Preloader;
using Redist.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace ValviNia.Splashes
{
	public class SplashesController : MonoBehaviour
	{
		[SerializeField] private GameObject _prefab;

		[Inject] private Preloader.Preloader _preloader;

		private Stack<Splash> _splashes;

		private void Awake()
		{
			var splashesRoot = Instantiate(_prefab);
			_splashes = splashesRoot.GetComponentsInChildren<Splash>().ToStack();
		}

		private void Start()
		{
			PlayNext();
		}

		private void PlayNext()
		{
			if (_splashes.Count <= 0)
			{
				_preloader.Show();
				_preloader.Set(25, () => { SceneManager.LoadScene(1); });

				return;
			}

			var splash = _splashes.Pop();
			splash.Play(PlayNext);
		}
	}
}
