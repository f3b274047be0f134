/*
 * Ties game events to achievements and their rewards. Initialize subscribes to window opens,
 * unlock events and social logins, pushes locally unlocked achievements to the Social.GPGS
 * achievements while a login is active, and updates Comeback and the day-streak counters from the
 * last entry time. Each unlock shows a popup and unlocks the GPGS achievement, and the table's
 * reward is granted when the popup completes. Dispose unsubscribes and stamps LastEnter, which the
 * next Initialize compares against.
 */
namespace ValviNia
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Achievements;
	using Extensions.Zenject;
	using Model;
	using Signals;
	using Social;
	using Social.GPGS;
	using UI.Windows;
	using UnityEngine;
	using Zenject;
	using Achievement = Achievements.Achievement;

	public class AchievementsWatcher : IInitializable, IDisposable, IPlatformDependent 
	{
		private readonly MonoView _view;
		private readonly WindowOpen _windowOpen;
		private readonly AchievementPopup _popup;
		
		/// <summary>
		/// Default rewards by achievement kind; kinds with no entry, such as Comeback or Curious,
		/// grant nothing because GetReward returns null for them.
		/// </summary>
		private Dictionary<Achievement.Kind, Reward> _rewards = new Dictionary<Achievement.Kind, Reward>()
		{
			{ Achievement.Kind.FirstSteps, new Reward(Resource.Type.Lives, 1) },
			{ Achievement.Kind.JustTheBeginning, new Reward(Resource.Type.Coins, 400) },
			{ Achievement.Kind.NewChallengesAhead, new Reward(Resource.Type.Lives, 5) },
			{ Achievement.Kind.TimeFlies, new Reward(Resource.Type.Lives, 5) },
			{ Achievement.Kind.Match3Expert, new Reward(Resource.Type.Turner, 5) },
			{ Achievement.Kind.NewRecord, new Reward(Resource.Type.Lives, 1) }
		};

		public AchievementsWatcher(WindowOpen windowOpen, AchievementPopup popup, MonoView view)
		{
			_windowOpen = windowOpen;
			_popup = popup;
			_view = view;
		}

		public void Initialize()
		{
			_windowOpen.Listen(OnWindowOpen);
			AchievementsManager.AchievementUnlocked += OnNewAchievement;
			SocialPlatform.OnLogin += ServicesOnLoginSuccess;

			// Covers a login already active at startup; later logins reach the same sync through
			// ServicesOnLoginSuccess.
			if (SocialPlatform.Logined)
				SyncWithGoogle(0, AchievementsManager.Achievements.Where(item => item.Unlocked).ToList());

			HandleAchievementsProgress();
		}

		private void ServicesOnLoginSuccess(bool success)
		{
			if (!success)
				return;
			
			SyncWithGoogle(0, AchievementsManager.Achievements.Where(item => item.Unlocked).ToList());
		}
		
		/// <summary>
		/// Each coroutine handles one index and then calls back here for the next, so a logout
		/// midway stops the walk at the next item.
		/// </summary>
		private void SyncWithGoogle(int index, List<Achievement> list)
		{
			if (!SocialPlatform.Logined)
				return;
			
			_view.StartCoroutine(SyncAchievement(index, list));
		}

		private IEnumerator SyncAchievement(int index, List<Achievement> list)
		{
			// Ends past the last item. For a three-item list, indexes 0, 1 and 2 are handled on
			// successive frames, and index 3 stops because Count 3 is less than 3 + 1.
			if (list.Count < index + 1)
			{
				yield break;
			}

			var item = list[index];

			if (item.Unlocked && !Social.GPGS.Achievements.IsUnlocked(Achievement.Convert(item.Type)))
			{
				Social.GPGS.Achievements.Unlock(Achievement.Convert(item.Type));
			}

			yield return new WaitForEndOfFrame();

			SyncWithGoogle(++index, list);
		}

		private void HandleAchievementsProgress()
		{
			// Uses the local clock: a last entry 31.5 days ago gives TotalDays 31.5 and unlocks
			// Comeback, while 29.9 days does not.
			if ((DateTime.Now - Root.Player.LastEnter).TotalDays >= 30)
			{
				AchievementsManager.Unlock(Achievement.Kind.Comeback);
			}
			
			// Streak rule: the last exit must fall on yesterday's date to continue. Exiting two or
			// more days ago resets all four streak counters; exiting today leaves them as they are.
			if (Root.Player.LastEnter.Date < DateTime.Today.AddDays(-1))
			{
				AchievementsManager.Reset(Achievement.Kind.WeekInCandyWorld);
				AchievementsManager.Reset(Achievement.Kind.NonStopForAMonth);
				AchievementsManager.Reset(Achievement.Kind.SixMonthsInCandyWorld);
				AchievementsManager.Reset(Achievement.Kind.AYearAmongCandies);
			}
			else if (Root.Player.LastEnter.Date < DateTime.Today)
			{
				// A launch today after an exit at 23:50 yesterday lands here and adds one to each
				// counter, so streaks grow by at most one per calendar day.
				AchievementsManager.Increment(Achievement.Kind.WeekInCandyWorld);
				AchievementsManager.Increment(Achievement.Kind.NonStopForAMonth);
				AchievementsManager.Increment(Achievement.Kind.SixMonthsInCandyWorld);
				AchievementsManager.Increment(Achievement.Kind.AYearAmongCandies);
			}
		}

		public void Dispose()
		{
			_windowOpen.Unlisten(OnWindowOpen);
			AchievementsManager.AchievementUnlocked -= OnNewAchievement;
			SocialPlatform.OnLogin -= ServicesOnLoginSuccess;
			
			// This is the only write of LastEnter here, so the streak and Comeback checks measure
			// from the end of the previous session.
			Root.Player.LastEnter = DateTime.Now;
		}

		private void OnNewAchievement(Achievement.Kind type)
		{
			// The reward waits for the popup's completion callback, while the platform unlock is
			// sent at once.
			_popup.SetAchievement(type).OnComplete(() => CheckReward(type)).Show();
			Social.GPGS.Achievements.Unlock(Achievement.Convert(type));
		}

		public Reward GetReward(Achievement.Kind type)
		{
			return _rewards.ContainsKey(type) ? _rewards[type] : null;
		}

		private void OnWindowOpen(Window window)
		{
			if (window is FaqWindow)
			{
				AchievementsManager.Increment(Achievement.Kind.Curious);
			}
		}

		private void CheckReward(Achievement.Kind type)
		{
			var reward = GetReward(type);
			if (reward == null)
				return;
			
			Resource.AddModel(reward.Type, reward.Amount);
			Resource.ShowView(reward.Type, reward.Amount);
		}

		public void InitializeOnPlatform(Configurations.Config.Platform type)
		{
			// Any platform other than GameRoomPaid keeps the default table. On GameRoomPaid, lives
			// rewards become coins; for example, FirstSteps goes from 1 life to 150 coins. Only
			// lookups made after this call see the new table.
			if (type != Configurations.Config.Platform.GameRoomPaid)
				return;
			
			_rewards = new Dictionary<Achievement.Kind, Reward>()
			{
				{ Achievement.Kind.FirstSteps, new Reward(Resource.Type.Coins, 150) },
				{ Achievement.Kind.JustTheBeginning, new Reward(Resource.Type.Coins, 400) },
				{ Achievement.Kind.NewChallengesAhead, new Reward(Resource.Type.Coins, 750) },
				{ Achievement.Kind.TimeFlies, new Reward(Resource.Type.Coins, 750) },
				{ Achievement.Kind.Match3Expert, new Reward(Resource.Type.Turner, 5) },
				{ Achievement.Kind.NewRecord, new Reward(Resource.Type.Coins, 150) }
			};
		}

		public class Reward
		{
			public readonly Resource.Type Type;
			public readonly int Amount;
			
			public Reward(Resource.Type type, int amount)
			{
				Type = type;
				Amount = amount;
			}
		}
	}
}
