/*
 * Contract for views reacting to a wave from a world origin, with force defaulting to 1.
 */
using UnityEngine;

namespace ValviNia.Game.Items.View
{
    public interface IWaveAffected
    {
        void Wave(Vector3 origin, float force = 1f);
    }
}
