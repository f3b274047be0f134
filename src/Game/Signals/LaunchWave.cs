/*
 * Zenject signal that carries an item view and a float.
 */
using ValviNia.Game.Items.View;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Signals
{
    public class LaunchWave : Signal<ItemView, float, LaunchWave> {}
}
