/*
 * Sets up dependency injection for the game counters, binding every counter and booster as a
 * singleton under its own type and its interfaces. IBooster is resolved per consumer: the
 * requesting BoosterView gets the booster that matches its Type. The lose detector is chosen from
 * the game mode read at install time.
 */
using System;
using ValviNia.Counters;
using ValviNia.Game.Boosters;
using ValviNia.Game.GUI;
using Zenject;

namespace ValviNia.Game.Counters
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			Container.BindInterfacesAndSelfTo<ItemsCounter>().AsSingle();
			Container.BindInterfacesAndSelfTo<MovesCounter>().AsSingle();
			Container.BindInterfacesAndSelfTo<TimeCounter>().AsSingle();
			Container.BindInterfacesAndSelfTo<ScoresCounter>().AsSingle();
			Container.BindInterfacesAndSelfTo<Pin>().AsSingle();
			Container.BindInterfacesAndSelfTo<CookingTurner>().AsSingle();
			Container.BindInterfacesAndSelfTo<Blender>().AsSingle();
			Container.BindInterfacesAndSelfTo<CoinsCounter>().AsSingle();
			Container.BindInterfacesAndSelfTo<LivesCooldownCounter>().AsSingle();
			Container.BindInterfacesAndSelfTo<LivesCounter>().AsSingle();

			// These bindings apply only when the object receiving the injection is a BoosterView.
			// For example, a view whose Type is Turner gets CookingTurner, and a consumer that is
			// not a BoosterView matches none of the three.
			Container.Bind<IBooster>().To<Pin>().AsSingle()
				.When(context => ViewNeedsBooster(context, BoosterType.Pin));

			Container.Bind<IBooster>().To<CookingTurner>().AsSingle()
				.When(context => ViewNeedsBooster(context, BoosterType.Turner));

			Container.Bind<IBooster>().To<Blender>().AsSingle()
				.When(context => ViewNeedsBooster(context, BoosterType.Blender));

			// MovesCounter and TimeCounter both implement ILoseDetector and were already bound to
			// it above. Rebind replaces those bindings so only one detector resolves, and any mode
			// other than Classic or TimeTrial throws during installation.
			switch (GameParameters.Mode)
			{
				case GameMode.Classic:
					Container.Rebind<ILoseDetector>().To<MovesCounter>().AsSingle();
					break;
				case GameMode.TimeTrial:
					Container.Rebind<ILoseDetector>().To<TimeCounter>().AsSingle();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// ObjectInstance is the object being injected into; anything that is not a BoosterView
		/// yields false.
		/// </summary>
		private static bool ViewNeedsBooster(InjectContext context, BoosterType type)
		{
			BoosterView view = context.ObjectInstance as BoosterView;
			return view != null && view.Type == type;
		}
	}
}
