/*
 * Registers analytics with the Zenject container. It binds the id string that Events receives as
 * its constructor id and the event factory. Filler, Events and ShopEventsWatcher are singletons
 * built eagerly, while the final singleton is created only when first resolved.
 */
using Zenject;
using Event = ValviNia.Analytics.Event;

namespace ValviNia.Analytics
{
    /// <summary>
    /// Устанавливае поставщиков статистики
    /// </summary>
    public class Installer : Installer<Installer>
    {
        public override void InstallBindings()
        {
            Container.BindInstance("YOUR_ANALYTICS_APP_ID").AsSingle();
            Container.BindFactory<Event, Event.Factory>().FromFactory<Event.CustomFactory>().NonLazy();
            Container.BindInterfacesAndSelfTo<Filler>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<Events>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ShopEventsWatcher>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<AppsFlyerInitializer>().AsSingle();
        }
    }
}
