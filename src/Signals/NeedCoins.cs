/*
 * Zenject signal that passes one PurchaseId to each of its subscribers.
 */
using Zenject;
using ValviNia.IAPs;

namespace ValviNia.Signals
{
	public class NeedCoins : Signal<PurchaseId, NeedCoins>
	{

	}
}
