/*
 * Zenject signal whose only argument is the Window it concerns.
 */
using Zenject;
using ValviNia.UI.Windows;

namespace ValviNia.Signals
{
	public class WindowOpen : Signal<Window, WindowOpen>
	{
	}
}
