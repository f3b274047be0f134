/*
 * At container initialization, passes the configured selected platform to each non-null
 * IPlatformDependent in the list. The list is injected only from local bindings, so dependents
 * bound in parent containers are not included.
 */
using System.Collections.Generic;
using System.Linq;
using ValviNia.Configurations;
using Redist.Core;
using Zenject;

namespace ValviNia.Extensions.Zenject
{
    public class PlatformDependentInitializer : IInitializable
    {
        private readonly List<IPlatformDependent> _dependents;
        private readonly Config _config;
        
        /// <summary>
        /// The list is optional, so it is empty when nothing is bound.
        /// </summary>
        public PlatformDependentInitializer([Inject(Optional = true, Source = InjectSources.Local)] List<IPlatformDependent> dependents, Config config)
        {
            _dependents = dependents;
            _config = config;
        }

        public void Initialize()
        {
            // Null entries are skipped, and each dependent receives the same platform value read
            // from the config at this moment.
            _dependents.Where(d => d != null).ForEach(d => d.InitializeOnPlatform(_config.SelectedPlatform));
        }
    }
}
