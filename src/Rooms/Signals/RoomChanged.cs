using Zenject;

namespace ValviNia.Rooms.Signals
{
	/// <summary>
	/// Fired after RoomManager.Current is set to the new room.
	/// </summary>
	public class RoomChanged : Signal<RoomId, RoomChanged> { }
}
