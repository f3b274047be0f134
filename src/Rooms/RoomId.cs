namespace ValviNia.Rooms
{
	/// <summary>
	/// Menu must stay 0: the rate helper and the autosave treat room 0 as the menu. Kitchen is the
	/// menu's other name.
	/// </summary>
	public enum RoomId
	{
		Menu = 0,
		Game,
		Wheel,
		Cat,
		Kitchen = Menu
	}
}
