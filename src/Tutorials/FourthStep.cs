/*
 * Tutorial step with no button that is passed by completing a swap. It appears when the game
 * starts if ThirdStep was already passed, or otherwise when ThirdStep's StepPassed signal arrives.
 * A completed swap runs the base click handling, which opens settings, hides the view, reports the
 * step and disposes it.
 */
using System;
using ValviNia.Game.Combinations;
using ValviNia.Game.Signals;
using ValviNia.Languages;
using static ValviNia.Model.Root;
using ValviNia.UI.Windows.Settings;

namespace ValviNia.Tutorials
{
	public class FourthStep : TutorialStep
	{
		private readonly StepPassed _stepPassed;
		private readonly GameStart _gameStart;
		private readonly SwapComplete _swapComplete;

		private bool _thirdWasPassed;

		public FourthStep(
			TutorialStepView view,
			StepPassed passed,
			StepPassed stepPassed,
			GameStart gameStart,
			SettingsWindow settings,
			SwapComplete swapComplete
		) : base(view, passed, settings)
		{
			_stepPassed = stepPassed;
			_gameStart = gameStart;
			_swapComplete = swapComplete;
			LocalizationItem = LocalizationItem.TutorialForthStep;
			ShowButton = false;
		}

		protected override void Init()
		{
			// Stored so Dispose removes the same listener that Init added.
			_thirdWasPassed = Player.Tutorials.StepsPassed.Contains(typeof(ThirdStep));

			if (!_thirdWasPassed)
				_stepPassed.Listen(OnStepPassed);
			else
				_gameStart.Listen(OnStart);

			_swapComplete.Listen(OnSwap);
		}

		protected override void Dispose()
		{
			base.Dispose();

			if (!_thirdWasPassed)
				_stepPassed.Unlisten(OnStepPassed);
			else
				_gameStart.Unlisten(OnStart);

			_swapComplete.Unlisten(OnSwap);
		}

		private void OnSwap(CombinationsContainer combinationsContainer)
		{
			OnViewClick();
		}

		private void OnStart()
		{
			ShowView();
		}

		private void OnStepPassed(Type type)
		{
			// Signals for other steps are ignored.
			if (type != typeof(ThirdStep))
				return;

			ShowView();
		}
	}
}
