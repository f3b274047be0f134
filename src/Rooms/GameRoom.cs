/*
 * Room for the Game scene. Its exit runs a chain of windows: a level-exit prompt, then a
 * finish-level window, then a rating window if the level is high enough. Only after that chain
 * does it request a move to the menu.
 */
using ValviNia.Rooms.Signals;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Rate;

namespace ValviNia.Rooms
{
	public class GameRoom : Room
	{
		public GameRoom(RoomExitRequest exitRequest) : base(exitRequest)
		{
		}

		public override RoomId Id
		{
			get
			{
				return RoomId.Game;
			}
		}

		protected override string SceneName
		{
			get
			{
				return "Game";
			}
		}

		public override void Exit()
		{
			WindowsManager.Open<LevelExitWindow>().OnClose(accept =>
			{
				if (accept == false)
				{
					return;
				}

				// Whether to ask for a rating is read once, before the finish window opens, and
				// that value is used after the window closes.
				var levelForRate = RateWindow.Helper.LevelHighEnough;

				WindowsManager.Open<FinishLevelWindow>(new FinishLevelWindow.Parameters {Reason = FinishLevelWindow.Reason.Exit})
					.OnClose(acceptFromFinishWindow =>
					{
						// The finish window's result is ignored, and the exit goes ahead either
						// way.
						if (levelForRate)
						{
							RateWindow.Helper.ShowWindow(RequestExit);
						}
						else
						{
							RequestExit();
						}
					});
			});
		}

		private void RequestExit()
		{
			ExitRequest.Fire(() => RoomManager.GoTo(RoomId.Menu));
		}
	}
}
