/*
 * Binds every concrete MessUnit in the assembly, the view object each one receives, and Mess
 * itself.
 */
using System.Linq;
using ValviNia.ViewsTagging;
using ModestTree;
using UnityEngine;
using Zenject;

namespace ValviNia.MetaCat
{
	public class MessInstaller : Installer<MessInstaller>
	{
		public override void InstallBindings()
		{
			GetType().Assembly.GetTypes()
				.Where(t => !t.IsAbstract && t.DerivesFrom(typeof(MessUnit)))
				.ForEach(type =>
				{
					Container.BindInterfacesAndSelfTo(type).AsSingle();
					// The extra MessUnit binding lets Mess receive all units as one list, and
					// AsSingle keeps it the same instance as the type binding.
					Container.Bind<MessUnit>().To(type).AsSingle();
				});

			// Bowl and bed get a null view because they draw through the cat view, and MessUnit
			// skips null views.
			Container.Bind<GameObject>().FromInstance(null).WhenInjectedInto<BowlMess>();
			Container.Bind<GameObject>().FromInstance(null).WhenInjectedInto<BedMess>();
			
			Container.Bind<GameObject>().FromMethod(ctx => TaggedView.Get("BallsMess").gameObject)
				.WhenInjectedInto<BallsMess>();
			Container.Bind<GameObject>().FromMethod(ctx => TaggedView.Get("LeaderboardMess").gameObject)
				.WhenInjectedInto<LeaderboardMess>();
			Container.Bind<GameObject>().FromMethod(ctx => TaggedView.Get("GlassesMess").gameObject)
				.WhenInjectedInto<GlassesMess>();
			Container.Bind<GameObject>().FromMethod(ctx => TaggedView.Get("LampMess").gameObject)
				.WhenInjectedInto<LampMess>();
			Container.Bind<GameObject>().FromMethod(ctx => TaggedView.Get("FlowersMess").gameObject)
				.WhenInjectedInto<FlowersMess>();

			Container.BindInterfacesAndSelfTo<Mess>().AsSingle();
			// Runs the Initialize of Mess before the units' default order, so new mess ids are
			// saved before the units read them.
			Container.BindExecutionOrder<Mess>(-2);
		}
	}
}
