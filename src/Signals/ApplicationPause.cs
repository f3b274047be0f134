/*
 * Zenject signal that passes a single bool to each of its subscribers.
 */
using Zenject;

namespace ValviNia.Signals
{
	public class ApplicationPause : Signal<bool, ApplicationPause> { }
}
