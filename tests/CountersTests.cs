/*
 * Checks MovesCounter alone, fed by the signals it is given: moves set on field generation, spent
 * only by swaps that match, and OnLose at zero.
 */
using ValviNia.Game;
using ValviNia.Game.Combinations;
using ValviNia.Game.Counters;
using ValviNia.Game.Signals;
using Xunit;

namespace ValviNia.Tests
{
	public class CountersTests
	{
		[Fact]
		public void ClassicMovesStartAtThirtyFiveLessTheMultiplierAndOnlyAMatchingSwapCostsOne()
		{
			var swapComplete = new SwapComplete();
			var generateComplete = new FieldGenerateComplete();
			var counter = new MovesCounter(swapComplete, generateComplete, new AddMoves(), new SetMoves());
			var lost = 0;
			counter.OnLose += () => lost++;
			counter.Initialize();
			// Set after Initialize but before generation: 35 - 33 = 2 moves; two matching swaps
			// then reach 0 and OnLose fires once. The multiplier is static, so the test puts it
			// back.
			GameParameters.Multiplier = 33;

			generateComplete.Fire();
			Assert.Equal(2, counter.Amount);

			swapComplete.Fire(new CombinationsContainer());
			Assert.Equal(2, counter.Amount);

			var matched = new CombinationsContainer();
			matched.Add(CombinationType.Simple, new Combination());
			swapComplete.Fire(matched);
			swapComplete.Fire(matched);
			Assert.Equal(0, counter.Amount);
			Assert.Equal(1, lost);
			counter.Dispose();
			GameParameters.Multiplier = 0;
		}
	}
}
