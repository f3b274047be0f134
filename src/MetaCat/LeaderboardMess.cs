/*
 * Mess unit whose only effect is showing or hiding its scene object.
 */
using UnityEngine;

namespace ValviNia.MetaCat
{
	public class LeaderboardMess : MessUnit
	{
		public LeaderboardMess(GameObject view) : base(view) { }
		public override MessId Id => MessId.Leaderboard;
		public override void Init(bool active) { }
	}
}
