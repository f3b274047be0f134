/*
 * First tutorial step, shown once the app has loaded and no window is open, and otherwise after
 * the last window closes. Its click handler disposes the step and fires StepPassed, without
 * opening settings or hiding the view as the base handler does.
 */
using ValviNia.Ambient;
using ValviNia.Languages;
using ValviNia.Signals;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Settings;

namespace ValviNia.Tutorials
{
	public class FirstStep : TutorialStep
	{
		private readonly AppLoaded _appLoaded;

		private readonly MenuGranny _granny;

		public FirstStep(
			TutorialStepView view,
			StepPassed passed,
			SettingsWindow settings,
			AppLoaded appLoaded,
			MenuGranny granny
		) : base(view, passed, settings)
		{
			_appLoaded = appLoaded;
			_granny = granny;
			LocalizationItem = LocalizationItem.TutorialFirstStep;
		}

		protected override void Init()
		{
			_appLoaded.Listen(OnAppLoaded);
		}

		protected override void Dispose()
		{
			base.Dispose();
			_appLoaded.Unlisten(OnAppLoaded);
		}

		protected override void OnViewClick()
		{
			// Disposing first removes the click handler and clears Active before other StepPassed
			// listeners run.
			Dispose();
			Passed.Fire(this.GetType());
		}

		protected override void ShowView(bool updateGranny = true)
		{
			base.ShowView(updateGranny);
			_granny.Stop();
		}

		private void OnAppLoaded()
		{
			if (!WindowsManager.AnyOpened)
			{
				ShowView();

				return;
			}

			WindowsManager.WindowClose.Listen(OnWindowClose);
		}

		private void OnWindowClose(Window window)
		{
			// Closing one of several windows does nothing, and only the last close shows the view.
			if (WindowsManager.AnyOpened)
				return;

			WindowsManager.WindowClose.Unlisten(OnWindowClose);
			ShowView();
		}
	}
}
