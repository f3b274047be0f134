/*
 * Sets up the Zenject bindings for the cat scene. It installs the mess bindings, then uses
 * reflection to find every concrete CatEvent subclass in CatEvent's assembly and binds each both
 * as itself with its interfaces and as CatEvent, which gives Cat its event list. Cat is bound as a
 * non-lazy singleton with execution order -1. The view is found in the scene hierarchy, and the
 * food, balls and laser events each get the activator with their own tag.
 */
using System.Linq;
using ValviNia.ViewsTagging;
using ModestTree;
using Spine;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace ValviNia.MetaCat
{
    public class CatInstaller : MonoInstaller<CatInstaller>
    {
        public override void InstallBindings()
        {
            Container.Rebind<IInstantiator>().FromInstance(Container).AsSingle();

            MessInstaller.Install(Container);

            typeof(CatEvent).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && t.DerivesFrom(typeof(CatEvent)))
                .ForEach(t =>
                {
                    Container.BindInterfacesAndSelfTo(t).AsSingle();
                    Container.Bind<CatEvent>().To(t).AsSingle();
                });
            
            Container.BindInterfacesAndSelfTo<Cat>().AsSingle().NonLazy();
            // The negative order runs Cat's Initialize, Tick and Dispose before those of bindings
            // with the default order.
            Container.BindExecutionOrder<Cat>(-1);
            Container.Bind<CatView>().FromComponentInHierarchy().AsSingle();
            
            // WhenInjectedInto limits each activator binding to one event type, so the three
            // CatEventActivator bindings resolve to different tagged views.
            Container.Bind<CatEventActivator>().FromMethod(ctx=>TaggedView.Get<CatEventActivator>("Bowl")).WhenInjectedInto<CatEventFood>();
            Container.Bind<CatEventActivator>().FromMethod(ctx=>TaggedView.Get<CatEventActivator>("Balls")).WhenInjectedInto<CatEventBalls>();
            Container.Bind<CatEventActivator>().FromMethod(ctx=>TaggedView.Get<CatEventActivator>("Laser")).WhenInjectedInto<CatEventLaser>();
            
            Container.Bind<Transform>().WithId("GUIRoot").FromInstance(transform).AsSingle();
            Container.BindInterfacesAndSelfTo<PawsButtonInitializer>().AsSingle().NonLazy();
        }
    }
}
