using System.Collections.Generic;
using System.Linq;
using Redist.Core;
using Zenject;

namespace ValviNia.Extensions.Zenject
{
    public class LateInitializableManager : IInitializable
    {
        private readonly List<ILateInitializable> _initializables;

        /// <summary>
        /// Only the container's own late initializables are run.
        /// </summary>
        public LateInitializableManager([Inject(Optional = true, Source = InjectSources.Local)] List<ILateInitializable> initializables)
        {
            _initializables = initializables;
        }

        public void Initialize()
        {
            // Bound with the highest execution order, so it runs after every Initialize.
            _initializables.Where(i => i != null).ForEach(i => i.LateInitialize());
        }
    }
}
