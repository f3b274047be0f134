/*
 * SetDelay for tiles prepends a wait to the Sequence and returns itself for chaining.
 */
using DG.Tweening;

namespace ValviNia.Game
{
	public partial class TileAppearanceHandler : AppearanceHandler
	{
		public override AppearanceHandler SetDelay(float delay)
		{
			Sequence.PrependInterval(delay);
			return this;
		}
	}
}
