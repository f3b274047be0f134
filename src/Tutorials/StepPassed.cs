/*
 * Zenject signal carrying the Type of the tutorial step just passed.
 */
using System;
using Zenject;

namespace ValviNia.Tutorials
{
	public class StepPassed : Signal<Type, StepPassed>
	{
	}
}
