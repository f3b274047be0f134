/*
 * Room for the Menu scene. Exiting asks the player to confirm in an info window; on accept, it
 * reports the close to analytics and quits the application.
 */
using ValviNia.Analytics;
using ValviNia.Languages;
using ValviNia.Rooms.Signals;
using ValviNia.UI.Windows;
using UnityEngine;

namespace ValviNia.Rooms
{
	public class MenuRoom : Room
	{
		public MenuRoom(RoomExitRequest exitRequest) : base(exitRequest)
		{
		}

		public override RoomId Id
		{
			get
			{
				return RoomId.Menu;
			}
		}

		protected override string SceneName
		{
			get
			{
				return "Menu";
			}
		}

		public override void Exit()
		{
			WindowsManager.Open<InfoWindow>(new InfoWindow.Parameters(Localization.GetText(LocalizationItem.WindowExitMessage), DialogButtons.Accept | DialogButtons.Cancel))
					.OnClose(accept =>
					{
						// Cancel leaves the app running and fires no exit request.
						if (accept == false)
						{
							return;
						}
						Events.CloseApp();
						Application.Quit();
					});
		}
	}
}
