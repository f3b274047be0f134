/*
 * Tracks the remaining moves used as the Classic lose condition. Each swap that produced at least
 * one combination spends a move and adds to MovesTotal. AddMoves and SetMoves signals adjust the
 * remaining count, and field generation resets it. OnChange reports changes, and OnLose fires
 * whenever a spent move leaves the count at or below zero. Listeners exist only between Initialize
 * and Dispose.
 */
using System;
using ValviNia.Game.Combinations;
using ValviNia.Game.Signals;
using ValviNia.Model;
using Zenject;

namespace ValviNia.Game.Counters
{
	public class MovesCounter : ILoseDetector, IInitializable, IDisposable, IChangable
	{
		public event Action OnLose;
		public event Action OnChange;
		public int MovesTotal { get; private set; }


		private readonly AddMoves _addMoves;
		private readonly SetMoves _setMoves;
		private readonly FieldGenerateComplete _generateComplete;
		private readonly SwapComplete _swapComplete;
		private int _movesRemaining = Constants.START_MOVES;

		public MovesCounter(SwapComplete swapComplete, FieldGenerateComplete generateComplete, AddMoves addMoves, SetMoves setMoves)
		{
			_addMoves = addMoves;
			_setMoves = setMoves;
			_swapComplete = swapComplete;
			_generateComplete = generateComplete;
		}

		/// <summary>
		/// Exposed as a float but stored as an int. The setter truncates, so Amount-- and Amount +=
		/// work in whole moves.
		/// </summary>
		public float Amount
		{
			get { return _movesRemaining; }
			private set { _movesRemaining = (int) value; }
		}


		public void Lose()
		{
			if (OnLose != null) OnLose();
		}

		public void Initialize()
		{
			_swapComplete.Listen(OnSwapComplete);
			_generateComplete.Listen(OnGenerateComplete);
			_addMoves.Listen(OnAddMoves);
			_setMoves.Listen(OnSetMoves);
		}

		public void Dispose()
		{
			_swapComplete.Unlisten(OnSwapComplete);
			_generateComplete.Unlisten(OnGenerateComplete);
			_addMoves.Unlisten(OnAddMoves);
			_setMoves.Unlisten(OnSetMoves);
		}

		private void OnSetMoves(int moves)
		{
			Amount = moves;
			FireOnChangeEvent();
		}

		private void OnGenerateComplete()
		{
			// The starting count is reduced by the game multiplier and clamped at 0. When it is
			// clamped, neither OnChange nor OnLose fires; a positive result fires only OnChange.
			Amount = Constants.START_MOVES - GameParameters.Multiplier;
			if (Amount <= 0)
				Amount = 0;
			else
				Check();
		}

		private void OnSwapComplete(CombinationsContainer container)
		{
			// A swap that formed no combination costs nothing. Example: with 1 move left, a
			// matching swap drops Amount to 0, fires OnChange, then fires OnLose.
			if (container.IsEmpty()) return;
			Amount--;
			MovesTotal++;
			Check();
		}

		private void Check()
		{
			FireOnChangeEvent();
			if (Amount <= 0)
				Lose();
		}

		private void FireOnChangeEvent()
		{
			if (OnChange != null) OnChange();
		}

		private void OnAddMoves(int amount)
		{
			// Added and set moves fire OnChange but never run the lose check.
			Amount += amount;
			FireOnChangeEvent();
		}
	}
}
