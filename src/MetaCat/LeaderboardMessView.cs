/*
 * Hides the leaderboard button when active is true and shows it otherwise.
 */
using UnityEngine;

namespace ValviNia.MetaCat
{
	public class LeaderboardMessView : MonoBehaviour
	{
		[SerializeField] private GameObject _leaderboardButton;

		public virtual void SetActive(bool active)
		{
			_leaderboardButton.SetActive(!active);
		}
	}
}
