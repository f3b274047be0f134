/*
 * Zenject signal passing a bool, a PurchaseId and a string, in that order.
 */
using Zenject;
using ValviNia.IAPs;

namespace ValviNia.Signals
{
	public class PurchaseEnd : Signal<bool, PurchaseId, string, PurchaseEnd> { }
}
