/*
 * Button that leaves the room when clicked.
 */
using ValviNia.Rooms;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ValviNia.MetaCat
{
	public class MenuRoomButton : MonoBehaviour
	{
		[Inject] private Button _button;

		private void OnEnable()
		{
			_button.onClick.AddListener(OnClick);
		}

		private void OnDisable()
		{
			_button.onClick.RemoveAllListeners();
		}

		private void OnClick()
		{
			// Turning interactable off blocks repeat clicks, so Exit runs once, and the button
			// then shrinks to zero over 0.3 seconds.
			_button.interactable = false;
			transform.DOScale(Vector3.zero, 0.3f);
			
			RoomManager.Exit();
		}
	}
}
