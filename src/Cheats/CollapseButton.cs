/*
 * Cheat that clears the whole field in one step. It stops the hint and builds one destroy node
 * from every cell. It then applies a damage operation to the model and has the operator visualize
 * all operations.
 */
namespace ValviNia.Cheats {
	using System.Collections.Generic;
	using Game.Destructions;
	using Game.Field;
	using Game.Operations;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class CollapseButton : MonoBehaviour {

		[Inject] private Button _button;

		[Inject] private Game.Operations.Operator _operator;
		[Inject] private Grouper _grouper;
		[Inject] private Game.Field.Field _field;
		[Inject] private Game.Hint _hint;
		
		private void OnEnable () {
			_button.onClick.AddListener(OnClick);
		}
		
		private void OnDisable () {
			_button.onClick.RemoveAllListeners();
		}

		private void OnClick () {
			_hint.Stop();
			// Only the model is updated here; VisualizeAll follows to play the visuals.
			_operator.GetFactory<DamageOperation.Factory> ().Create (new List<DestroyNode> {_grouper.NewNode(_field.GetAllCells())}).UpdateModel();
			_operator.VisualizeAll ();
		}
	}
}
