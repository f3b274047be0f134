/*
 * Tutorial step with no view of its own. When the game starts it opens the FAQ window, and when
 * that closes, whatever its result, it reports itself as passed and disposes.
 */
using ValviNia.Game.Signals;
using ValviNia.Languages;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Settings;

namespace ValviNia.Tutorials
{
	public class ThirdStep : TutorialStep
	{
		private readonly GameStart _gameStart;

		public ThirdStep(TutorialStepView view, StepPassed passed, GameStart gameStart, SettingsWindow settings) :
			base(view, passed, settings)
		{
			_gameStart = gameStart;
		}

		protected override void Init()
		{
			_gameStart.Listen(OnStart);
		}

		protected override void Dispose()
		{
			base.Dispose();

			_gameStart.Unlisten(OnStart);
		}

		private void OnStart()
		{
			WindowsManager.Open<FaqWindow>().OnClose(success =>
			{
				Passed.Fire(this.GetType());
				this.Dispose();
			});
		}
	}
}
