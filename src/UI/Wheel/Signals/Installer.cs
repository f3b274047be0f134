/*
 * Declares the three Zenject signals the wheel UI uses: RollBegin when a spin starts, RollEnd
 * carrying the reward when the spin ends, and GrannyIsIdle, which brings the buttons back.
 */
using Zenject;

namespace ValviNia.UI.Wheel.Signals
{
    public class Installer : Installer<Installer>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<RollBegin>();
            Container.DeclareSignal<RollEnd>();
            Container.DeclareSignal<GrannyIsIdle>();
        }
    }

    public class RollBegin : Signal<RollBegin>
    {
    }

    public class RollEnd : Signal<Wheel.Reward, RollEnd>
    {
    }

    public class GrannyIsIdle : Signal<GrannyIsIdle>
    {
    }
}
