/*
 * On Zenject initialization, instantiates the TopButtons prefab from Resources under the transform
 * bound with the id GUIRoot, using the Zenject instantiator.
 */
using ValviNia.Extensions.Zenject;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace ValviNia.UI
{
    public class GUIInitializer : IInitializable
    {
        private readonly IInstantiator _intantiator;
        private readonly Transform _parent;

        public GUIInitializer(IInstantiator intantiator, [Inject(Id = "GUIRoot")] Transform parent)
        {
            _intantiator = intantiator;
            _parent = parent;
        }

        public void Initialize()
        {
            _intantiator.InstantiatePrefabResource("Prefabs/TopButtons", _parent);
        }
    }
}
