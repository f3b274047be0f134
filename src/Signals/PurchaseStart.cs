/*
 * Zenject signal whose single argument is the PurchaseId it is about.
 */
using Zenject;
using ValviNia.IAPs;

namespace ValviNia.Signals
{
	public class PurchaseStart : Signal<PurchaseId, PurchaseStart>
	{
	}
}
