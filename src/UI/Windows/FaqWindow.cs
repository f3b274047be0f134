/*
 * Static FAQ window that needs no setup, so Init does nothing and showing and closing come from
 * the base Window.
 */
using UnityEngine;
using TMPro;
using ValviNia.Game.Counters;
using ValviNia.Game;
using static ValviNia.Model.Root;
using Mitaro.Obscuring;
using Spine.Unity;
using UnityEngine.UI;
using Zenject;
using ValviNia.SoundFX;

namespace ValviNia.UI.Windows
{
    public class FaqWindow : Window {

        public override void Init(Windows.Window.Parameters parameters = null) {}
    }
}
