/*
 * Component receiving Unity pointer-down and pointer-enter events, switched on or off by
 * SetActive.
 */
using UnityEngine.EventSystems;

namespace ValviNia.Game.Components.Interfaces
{
    public interface ISelectionComponent : IComponent, IPointerDownHandler, IPointerEnterHandler
    {
        void SetActive(bool active);
    }
}
