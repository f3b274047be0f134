/*
 * Declares the RoomChanged and RoomExitRequest signals in the Zenject container so that they can
 * be fired and subscribed to.
 */
using Zenject;

namespace ValviNia.Rooms.Signals
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			Container.DeclareSignal<RoomChanged>();
			Container.DeclareSignal<RoomExitRequest>();
		}
	}
}
