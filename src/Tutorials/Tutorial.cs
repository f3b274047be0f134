/*
 * Listens for StepPassed and adds each passed step's type to the player's tutorial progress. The
 * step list is static, so Any checks the steps of the most recently constructed Tutorial and is
 * false before one exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ValviNia.Model.Root;
using Zenject;

namespace ValviNia.Tutorials
{
	public class Tutorial : IInitializable, IDisposable
	{
		private static List<TutorialStep> _steps;
		private readonly StepPassed _stepPassed;

		public Tutorial(StepPassed stepPassed, List<TutorialStep> steps)
		{
			_stepPassed = stepPassed;
			_steps = steps;
		}

		public static bool Any => _steps != null && _steps.Any(x => x.Active);

		public void Initialize()
		{
			_stepPassed.Listen(OnStepPassed);
		}

		public void Dispose()
		{
			_stepPassed.Unlisten(OnStepPassed);
		}

		private void OnStepPassed(Type type)
		{
			Player.Tutorials.StepsPassed.Add(type);
		}
	}
}
