using System;
using Zenject;

namespace ValviNia.Rooms.Signals
{
	/// <summary>
	/// Hands the exit over to the room's outro owner, which calls the action when its outro ends.
	/// </summary>
	public class RoomExitRequest : Signal<Action, RoomExitRequest> { }
}
