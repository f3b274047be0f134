/*
 * Tutorial step shown in the kitchen after FourthStep has been passed. A change to the kitchen
 * waits 0.2 seconds, then shows the view at once if no window is open, or else listens for window
 * closes until the last one shuts. Clicking the view plays the surprised pose, then runs the base
 * click, which opens settings, hides the view, reports the step as passed and disposes it.
 */
using ValviNia.Ambient;
using ValviNia.Languages;
using static ValviNia.Model.Root;
using ValviNia.Rooms;
using ValviNia.Rooms.Signals;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Settings;
using DG.Tweening;

namespace ValviNia.Tutorials
{
	public class FifthStep : TutorialStep
	{
		private readonly RoomChanged _roomChanged;
		private readonly MenuGranny _granny;

		public FifthStep(
			TutorialStepView view,
			StepPassed passed,
			RoomChanged roomChanged,
			MenuGranny granny,
			SettingsWindow settings
		) : base(view, passed, settings)
		{
			_roomChanged = roomChanged;
			_granny = granny;
			LocalizationItem = LocalizationItem.TutorialFifthStep;
			Glow = 1;
		}

		protected override void Init()
		{
			_roomChanged.Listen(OnRoomChanged);
		}

		protected override void Dispose()
		{
			base.Dispose();
			_roomChanged.Unlisten(OnRoomChanged);
		}

		protected override void OnViewClick()
		{
			_granny.Play((int) Pose.Surprised);
			base.OnViewClick();
		}

		protected override void ShowView(bool updateGranny = true)
		{
			_granny.Stop();
			base.ShowView(updateGranny);
		}

		private void OnRoomChanged(RoomId room)
		{
			if (room != RoomId.Kitchen)
				return;

			if (!Player.Tutorials.StepsPassed.Contains(typeof(FourthStep)))
				return;

			DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
			{
				if (!WindowsManager.AnyOpened)
				{
					ShowView();

					return;
				}

				WindowsManager.WindowClose.Listen(OnWindowClose);
			});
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
