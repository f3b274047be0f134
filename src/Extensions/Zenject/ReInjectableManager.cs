/*
 * At initialization, runs this container's injection again on each non-null IReinjectable. The
 * list is gathered from this container and from its ancestors.
 */
using System.Collections.Generic;
using System.Linq;
using Redist.Core;
using Zenject;

namespace ValviNia.Extensions.Zenject
{
    public class ReInjectableManager : IInitializable
    {
        private readonly List<IReinjectable> _injectables;
        private readonly DiContainer _container;

        public ReInjectableManager([Inject(Optional = true, Source = InjectSources.Any)] List<IReinjectable> injectables, DiContainer container)
        {
            _injectables = injectables;
            _container = container;
        }

        public void Initialize()
        {
            // Inject fills the injected members of an object that already exists, using this
            // container, so these objects are populated by this container even when they came from
            // a parent container.
            _injectables.Where(i => i != null).ForEach(_container.Inject);
        }
    }
}
