/*
 * Declares every signal type in the Zenject container, including those from the Game and Tutorials
 * namespaces. A signal must be declared here before it can be injected, subscribed to or fired.
 * The declarations are independent, so their order does not matter, and adding a new signal means
 * adding one line here.
 */
using Zenject;

namespace ValviNia.Signals
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			Container.DeclareSignal<ViewsStable> ();
			Container.DeclareSignal<Game.Signals.AddMoves>();
			Container.DeclareSignal<WindowClose> ();
			Container.DeclareSignal<WindowOpen> ();
			Container.DeclareSignal<ApplicationPause> ();
			Container.DeclareSignal<ApplicationClose> ();
			Container.DeclareSignal<KeyPressed> ();
			Container.DeclareSignal<AppLoaded> ();
			Container.DeclareSignal<PurchaseStart> ();
			Container.DeclareSignal<PurchaseEnd> ();
			Container.DeclareSignal<NeedCoins> ();
			Container.DeclareSignal<Game.Signals.GameStart>();
			Container.DeclareSignal<Game.Signals.SwapComplete>();
			Container.DeclareSignal<Tutorials.StepPassed>();
			Container.DeclareSignal<Game.Signals.SetMoves>();
		}
	}
}
