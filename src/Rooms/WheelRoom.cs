using ValviNia.Rooms.Signals;

namespace ValviNia.Rooms
{
	/// <summary>
	/// Room for the Wheel scene; its exit waits for the granny's outro.
	/// </summary>
	public class WheelRoom : Room
	{
		public WheelRoom(RoomExitRequest exitRequest) : base(exitRequest)
		{
		}

		public override RoomId Id
		{
			get { return RoomId.Wheel; }
		}

		protected override string SceneName
		{
			get { return "Wheel"; }
		}

		public override void Exit()
		{
			ExitRequest.Fire(() => RoomManager.GoTo(RoomId.Menu));
		}
	}
}
