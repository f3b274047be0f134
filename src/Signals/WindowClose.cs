/*
 * Zenject signal that passes the affected Window as its only argument.
 */
using Zenject;
using ValviNia.UI.Windows;

namespace ValviNia.Signals
{
	public class WindowClose : Signal<Window, WindowClose>
	{
	}
}
