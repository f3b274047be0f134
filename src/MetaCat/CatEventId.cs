namespace ValviNia.MetaCat
{
	/// <summary>
	/// None must stay 0: it is what Cat reads when no event is running.
	/// </summary>
	public enum CatEventId
	{
		None = 0,
		Food,
		Balls,
		Laser
	}
}
