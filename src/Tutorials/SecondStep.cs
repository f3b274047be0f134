/*
 * Tutorial step passed by pressing a Play button rather than the view. If FirstStep was already
 * passed, it waits for the app to load and shows at once when no window is open, or after the last
 * window closes. Otherwise it waits for FirstStep's StepPassed signal. Showing the view attaches
 * OnViewClick to the child Button of every PlayButton. OnViewClick removes those listeners, hides
 * the view, reports the step and disposes it without opening settings.
 */
using System;
using ValviNia.Ambient;
using ValviNia.Languages;
using ValviNia.Menu;
using static ValviNia.Model.Root;
using ValviNia.Signals;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.Tutorials
{
	public class SecondStep : TutorialStep
	{
		private readonly StepPassed _stepPassed;
		private readonly AppLoaded _appLoaded;
		private readonly MenuGranny _granny;

		private bool _firstWasPassed;

		public SecondStep(
			TutorialStepView view,
			StepPassed passed,
			StepPassed stepPassed,
			MenuGranny granny,
			AppLoaded appLoaded,
			SettingsWindow settings
		) : base(view, passed, settings)
		{
			_stepPassed = stepPassed;
			_granny = granny;
			_appLoaded = appLoaded;

			ShowButton = false;
			LocalizationItem = LocalizationItem.TutorialSecondStep;
			Glow = 0;
		}

		protected override void Init()
		{
			_granny.Stop();
			// The granny is stopped and deactivated before the step decides which signal to wait
			// for.
			_granny.Active = false;

			_firstWasPassed = Player.Tutorials.StepsPassed.Contains(typeof(FirstStep));

			if (!_firstWasPassed)
				_stepPassed.Listen(OnStepPassed);
			else
				_appLoaded.Listen(OnAppLoaded);
		}

		protected override void Dispose()
		{
			base.Dispose();

			if (!_firstWasPassed)
				_stepPassed.Unlisten(OnStepPassed);
			else
				_appLoaded.Unlisten(OnAppLoaded);
		}

		protected override void ShowView(bool updateGranny = true)
		{
			// The argument is replaced by _firstWasPassed, so the granny is updated only when the
			// step starts from app load.
			base.ShowView(_firstWasPassed);

			// FindObjectsOfType returns only active objects, so Play buttons that appear later get
			// no listener.
			var buttons = UnityEngine.Object.FindObjectsOfType<PlayButton>();
			foreach (var button in buttons)
			{
				var element = button.GetComponentInChildren<Button>();
				element.onClick.AddListener(OnViewClick);
			}
		}

		protected override void OnViewClick()
		{
			var buttons = UnityEngine.Object.FindObjectsOfType<PlayButton>();
			foreach (var button in buttons)
			{
				var element = button.GetComponentInChildren<Button>();
				element.onClick.RemoveListener(OnViewClick);
			}

			View.Hide();
			Passed.Fire(this.GetType());
			this.Dispose();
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
			if (WindowsManager.AnyOpened)
				return;

			WindowsManager.WindowClose.Unlisten(OnWindowClose);
			ShowView();
		}

		private void OnStepPassed(Type type)
		{
			if (type != typeof(FirstStep))
				return;

			ShowView();
		}
	}
}
