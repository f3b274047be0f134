/*
 * Zenject signal type that gives its subscribers no arguments at all.
 */
using Zenject;

namespace ValviNia.Signals
{
	public class AppLoaded : Signal<AppLoaded>
	{
	}
}
