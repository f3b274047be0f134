/*
 * A Zenject signal with no payload, fired on its own and declared in Installer.
 */
using Zenject;

namespace ValviNia.Signals
{
	public class ApplicationClose : Signal<ApplicationClose>
	{
	}
}
