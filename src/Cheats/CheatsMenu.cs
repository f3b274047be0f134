/*
 * Runs a slide-out cheats panel that shows one block for each loaded scene with a matching prefab.
 * Prefabs are keyed by ParentScene. Scene load and unload events create or destroy the matching
 * block, and each block is built from that scene's own container. F1 or the button toggles the
 * panel, sliding it and showing or hiding the window mask, and opening refreshes every shown
 * block. Start loads Main additively, and Construct handles the scene already active at injection
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValviNia.Cheats {
	using DG.Tweening;
	using Game;
	using Game.Destructions;
	using Game.Field;
	using Game.Items.Model;
	using Game.Operations;
	using UI;
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using UnityEngine.UI;
	using Zenject;

	public class CheatsMenu : MonoBehaviour {
		[SerializeField] private Transform _root;
		[SerializeField] private Button _button;

		private Dictionary<string, Block> _blocksPrefabs = new Dictionary<string, Block> ();
		private Dictionary<string, Block> _shown = new Dictionary<string, Block> ();

		private IInstantiator _instantiator;

		private RectTransform _rectTransform;
		private bool _active;

		private WindowMask _mask;

		private void Start () {
			SceneManager.LoadScene ("Main", LoadSceneMode.Additive);
		}

		[Inject]
		private void Construct (Block[] blocks, IInstantiator instantiator, WindowMask mask) {
			_mask = mask;
			// ToDictionary throws if two prefabs report the same ParentScene.
			_blocksPrefabs = blocks.ToDictionary (block => block.ParentScene, block => block);
			_instantiator = instantiator;
			// Handles the scene already active, since sceneLoaded fires only for loads after
			// subscription.
			OnSceneLoaded (SceneManager.GetActiveScene(), LoadSceneMode.Single);
		}

		private void OnEnable () {
			SceneManager.sceneLoaded += OnSceneLoaded;
			SceneManager.sceneUnloaded += OnSceneUnloaded;
			_button.onClick.AddListener (OnButton);
		}

		private void Update () {
			if(Input.GetKeyUp(KeyCode.F1)) Toggle();
		}

		private void OnButton () {
			Toggle();
		}

		private void Toggle () {
			// Opening slides to the panel's own width, e.g. sizeDelta.x 400 gives anchored x 400;
			// closing slides back to 0, the position Show also uses.
			_rectTransform.DOAnchorPosX (_active ? 0 : _rectTransform.sizeDelta.x, 0.2f);
			_active = !_active;
			if (_active) {
				_mask.Show (0.5f, 0.2f);
				foreach (KeyValuePair<string, Block> block in _shown) {
					block.Value.UpdateView ();
				}
			}
			else {
				_mask.Hide (0.2f);
			}
		}

		private void OnDisable () {
			SceneManager.sceneLoaded -= OnSceneLoaded;
			SceneManager.sceneUnloaded -= OnSceneUnloaded;
			_button.onClick.RemoveAllListeners ();
		}

		private void Awake () {
			_rectTransform = transform as RectTransform;
		}

		private void Show () {
			_rectTransform.DOAnchorPosX (0, 0.5f);
		}

		private void OnSceneUnloaded (Scene scene) {
			// Scenes without a shown block are ignored.
			if (!_shown.ContainsKey (scene.name)) return;
			Block item = _shown[scene.name];
			_shown.Remove (scene.name);
			Destroy (item.gameObject);
		}

		private void OnSceneLoaded (Scene scene, LoadSceneMode mode) {
			if (!_blocksPrefabs.ContainsKey (scene.name)) return;
			// A scene that is already shown is skipped, so loading it again doesn't add a second
			// block.
			if (_shown.ContainsKey (scene.name)) return;
			// A block is injected from its own scene's context, whose bindings its items need.
			_instantiator = scene.GetRootGameObjects ().Select (root => root.GetComponent<SceneContext> ()).First (context => context != null).Container;
			Block item = _instantiator.InstantiatePrefabForComponent<Block> (_blocksPrefabs[scene.name], _root);
			// The first block to appear slides the panel to x 0.
			if(_shown.Count == 0) Show ();
			_shown.Add (scene.name, item);
		}
	}
}
