/*
 * Holds a shop page's name and its Coords value, both set in the inspector.
 */
using ValviNia.Extensions;
using ValviNia.SoundFX;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Track = ValviNia.SoundFX.Track;

namespace ValviNia.UI.Windows.Shop
{
    public class ShopPage : MonoBehaviour
    {
        public ShopPageName Name;
        public float         Coords;
    }
}
