using System;
using ValviNia.Languages;
using ValviNia.Model;
using ValviNia.Model.CloudSaves;
using ValviNia.Tools;
using static ValviNia.Model.Root;
using ValviNia.UI.Windows.Settings;
using Redist.Core;
using Zenject;

namespace ValviNia.Tutorials
{
	/// <summary>
	/// Base for a single tutorial step. A step shows the view, waits for its completion trigger,
	/// fires Passed, then unsubscribes.
	/// </summary>
	public abstract class TutorialStep : IInitializable
	{
		public bool Active;
		protected readonly TutorialStepView View;
		protected readonly StepPassed Passed;
		private readonly SettingsWindow _settings;

		protected LocalizationItem LocalizationItem;
		/// <summary>
		/// -1 appears to mean no glow; steps set 0 or 1.
		/// </summary>
		protected int Glow = -1;
		protected bool ShowButton = true;

		protected TutorialStep(TutorialStepView view, StepPassed passed, SettingsWindow settings)
		{
			View = view;
			Passed = passed;
			_settings = settings;
		}

		public void Initialize()
		{
			// While cloud saves are loading or have never been attempted, setup waits for LoadDone
			// so that passed steps are read from synced data. With no connection no load is ever
			// tried, so the local data is used at once.
			if (Cloud.Status.IsOneOf(CloudSyncStatus.InProgress, CloudSyncStatus.NeverTried) && Internet.Connected)
				Cloud.LoadDone += this.InitBase;
			else
				this.InitBase();
		}

		private bool IsPassed()
		{
			return Root.Player.Tutorials.StepsPassed.Contains(this.GetType());
		}

		protected abstract void Init();

		protected virtual void InitBase()
		{
			// Steps already passed are skipped entirely, so no listeners are attached.
			if (IsPassed()) return;

			Debug.Log("TUTOR INITIALIZING " + this.GetType());
			this.Init();
		}

		protected virtual void Dispose()
		{
			View.OnClick -= OnViewClick;
			Active = false;
		}

		protected virtual void OnViewClick()
		{
			// The base order reopens settings, hides the view, records the step, and then
			// unsubscribes.
			_settings.Open();
			View.Hide();
			Passed.Fire(this.GetType());
			this.Dispose();
		}

		protected virtual void ShowView(bool updateGranny = true)
		{
			// Settings stay hidden while the tutorial view is up.
			_settings.Hide();
			View.Show(LocalizationItem, ShowButton, Glow, updateGranny);
			View.OnClick += OnViewClick;
			Active = true;
		}
	}
}
