/*
 * Zenject signal with no arguments, declared by Installer like the others.
 */
using Zenject;
using ValviNia.IAPs;
using ValviNia.UI.Windows;
using UnityEngine;

namespace ValviNia.Signals
{
	public class ViewsStable : Signal<ViewsStable>
	{
	}
}
