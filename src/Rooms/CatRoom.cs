/*
 * Room for the Cat scene. Exiting fires an exit request whose callback moves to the menu room.
 */
using ValviNia.Rooms.Signals;
using ValviNia.UI.Windows;

namespace ValviNia.Rooms
{
	public class CatRoom : Room
	{
		public CatRoom(RoomExitRequest exitRequest) : base(exitRequest)
		{
		}

		public override RoomId Id
		{
			get { return RoomId.Cat; }
		}

		protected override string SceneName
		{
			get { return "Cat"; }
		}

		public override void Exit()
		{
			ExitRequest.Fire(() => RoomManager.GoTo(RoomId.Menu));
		}
	}
}
