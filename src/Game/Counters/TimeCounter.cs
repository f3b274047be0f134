/*
 * Runs the countdown clock used as the TimeTrial lose detector. The clock stays paused until the
 * first DamageDealt signal. It also pauses while any window or the settings window is open, and it
 * stops after a win until damage occurs again. Tick spends whole seconds, raising OnChange for
 * each one and OnLose when the count reaches zero. Plate changes and field generation add time.
 * Listeners are attached in Initialize and removed in Dispose.
 */
using System;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Signals;
using ValviNia.Model;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Settings;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Counters
{
	public class TimeCounter : ILoseDetector, ITickable, IInitializable, IDisposable, IChangable
	{
		private readonly DamageDealt _damageDealt;
		private readonly FieldGenerateComplete _generateComplete;
		private readonly IWinDetector _winDetector;
		private readonly ItemModelChanged _itemModelChanged;
		private readonly SettingsWindow _settings;

		private float _oneSecondTimer;
		/// <summary>
		/// _enabled gates Tick. _swapped records that play has started, so closing a window resumes
		/// the clock only after the first damage.
		/// </summary>
		private bool _enabled;
		private bool _swapped;
		private float _timeRemaining = Constants.START_SECONDS;

		public TimeCounter(DamageDealt damageDealt, FieldGenerateComplete generateComplete, IWinDetector winDetector, ItemModelChanged itemModelChanged, SettingsWindow settings)
		{
			_damageDealt = damageDealt;
			_generateComplete = generateComplete;
			_winDetector = winDetector;
			_itemModelChanged = itemModelChanged;
			_settings = settings;
		}

		public event Action OnLose;
		public event Action OnChange;
		public int TotalTime { get; private set; }

		public float Amount
		{
			get { return _timeRemaining; }
		}

		public void Lose()
		{
			if (OnLose != null) OnLose();
		}

		public void Tick()
		{
			if (!_enabled) return;
			// Once time runs out the clock stays at zero, so OnLose is raised only on the tick
			// that reaches it.
			if (_timeRemaining <= 0) return;
			_oneSecondTimer += Time.deltaTime;
			// Example: at 0.5 s per frame the timer reads 0.5, then 1.0, which is not yet over the
			// limit, then 1.5, which spends a second. Resetting to 0 discards the extra 0.5.
			if(_oneSecondTimer <= 1.0f) return;

			_oneSecondTimer = 0;
			_timeRemaining--;
			TotalTime++;
			FireChangeEvent();

			if ((int) _timeRemaining == 0)
				Lose();
		}

		public void Initialize()
		{
			WindowsManager.WindowOpen.Listen(OnWindowOpen);
			WindowsManager.WindowClose.Listen(OnWindowClose);

			_settings.StateChanged += SettingsOnStateChanged;
			_itemModelChanged.Listen(OnItemChanged);
			_generateComplete.Listen(OnGenerateComplete);
			_damageDealt.Listen(OnDamage);
			_winDetector.OnWin += OnWin;
		}

		

		public void Dispose()
		{
			WindowsManager.WindowOpen.Unlisten(OnWindowOpen);
			WindowsManager.WindowClose.Unlisten(OnWindowClose);

			_settings.StateChanged -= SettingsOnStateChanged;
			_itemModelChanged.Unlisten(OnItemChanged);
			_generateComplete.Unlisten(OnGenerateComplete);
			_damageDealt.Unlisten(OnDamage);
			_winDetector.OnWin -= OnWin;
		}

		private void SettingsOnStateChanged(bool open)
		{
			// Closing the settings restarts the clock only if play has started and no other window
			// is open.
			_enabled = _swapped && !open && !WindowsManager.AnyOpened;
		}

		private void OnWindowClose(Window window)
		{
			_enabled = _swapped && !WindowsManager.AnyOpened;
		}

		private void OnWindowOpen(Window window)
		{
			_enabled = false;
		}

		private void OnWin()
		{
			_enabled = false;
			_swapped = false;
		}

		private void OnDamage()
		{
			// Damage while the clock is running changes nothing. Otherwise it marks play as
			// started and starts the clock, which is also how the clock restarts after a win.
			if (_enabled) return;
			_swapped = true;
			_enabled = true;
		}

		private void FireChangeEvent()
		{
			if (OnChange != null) OnChange();
		}

		private void OnGenerateComplete()
		{
			// A positive multiplier grants 5 extra seconds per generated field. The sub-second
			// timer is cleared so the next second starts fresh.
			if (GameParameters.Multiplier > 0) _timeRemaining += 5f;
			_oneSecondTimer = 0f;
			FireChangeEvent();
		}

		private void OnItemChanged(Item item)
		{
			// Every model change of a Plate adds 2 seconds, whatever its new state, while OnChange
			// fires for any item.
			if (item.Type == ItemType.Plate)
			{
				_timeRemaining += 2f;
			}
			FireChangeEvent();
		}
	}
}
