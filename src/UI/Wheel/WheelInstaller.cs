/*
 * Wires the wheel scene's container: the wheel signals, the Wheel service, the scene's granny and
 * roll button, the GUI root transform and the GUI initializer, each bound as a single shared
 * instance.
 */
using ValviNia.Ambient;
using Zenject;
using UnityEngine;
using ValviNia.UI.Windows;

namespace ValviNia.UI.Wheel
{
    public class WheelInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            //do not remove
            Container.Rebind<IInstantiator>().FromInstance(Container).AsSingle();

            Installer<ValviNia.UI.Wheel.Signals.Installer>.Install(Container);

            Container.BindInterfacesAndSelfTo<Wheel>().AsSingle();

            // FindObjectOfType runs when the binding is first resolved, so the object must already
            // be in the loaded scene at that point.
            Container.Bind<WheelGranny>().ToSelf().FromMethod(context => FindObjectOfType<WheelGranny>()).AsSingle();
            Container.Bind<RollButton>().ToSelf().FromMethod(context => FindObjectOfType<RollButton>()).AsSingle();

            Container.Bind<Transform>().WithId("GUIRoot").FromInstance(transform).AsSingle();

            Container.BindInterfacesAndSelfTo<GUIInitializer>().AsSingle();
        }
    }
}
