namespace ValviNia.MetaCat
{
	/// <summary>
	/// Saved as ints in Player.Cat.MessUsed. The order is the order in which mess appears, one a
	/// day missed; there is no None, or it would be added as a mess.
	/// </summary>
	public enum MessId
	{
		Bowl,
		Bed,
		Ball,
		Leaderboard,
		Glasses,
		Lamp,
		Flowers
	}
}
