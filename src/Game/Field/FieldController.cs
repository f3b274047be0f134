/*
 * Runs the match-three turn loop: it turns item clicks and hovers into swaps, reacts to each new
 * field state, and ends a level in a win or the game in a loss. Every board change is queued on
 * the Operator as an operation whose model updates at once, while VisualizeAll plays the queued
 * views. The _win and _lose flags hold a result raised while operations are still queued, so the
 * win or loss sequence runs only once the queue is empty or the field has settled. After a win the
 * field is cleared and regenerated, and the static multiplier grows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Extensions.Zenject;
using ValviNia.Game.Combinations;
using ValviNia.Game.Counters;
using ValviNia.Game.Destructions;
using ValviNia.Game.Items.Model;
using ValviNia.Game.Items.View;
using ValviNia.Game.Operations;
using ValviNia.Game.Signals;
using ValviNia.Game.Watchers;
using ValviNia.Rooms;
using ValviNia.Rooms.Signals;
using ValviNia.Signals;
using ValviNia.Tools;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Rate;
using ValviNia.UI.Windows.Shop;
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.Game.Field
{
    public partial class FieldController : IFieldController, IInitializable, IDisposable, ILateInitializable
    {
        private readonly SelectableItemMouseEnter _selectableMouseEnter;
        private readonly SelectableItemMouseDown _selectableMouseDown;
        private readonly ILoseDetector _loseDetector;
        private readonly NewFieldState _newFieldState;
        private readonly SwapComplete _swapComplete;
        private readonly IWinDetector _winDetector;
        private readonly MovesFinder _movesFinder;
        private readonly ViewDamaged _viewDamaged;
        private readonly ViewsStable _viewsStable;
        private readonly Combinator _combinator;
        private readonly Grouper _grouper;
        private readonly Field.View _fieldView;
        private readonly Watchers.AchievementsWatcher _gameAchievementsWatcher;
        private readonly Operator _operator;
        private readonly Field _field;
        private readonly Hint _hint;
        private readonly GameOver _gameOver;
        private readonly GameStart _gameStart;
        private readonly RoomExitRequest _exitRoom;
        /// <summary>
        /// _firstSelectedItem is the highlighted item waiting for a partner; _secondSelectedItem is
        /// set only when a swap is issued, and both are cleared by ResetSelectedItems when the swap
        /// result arrives.
        /// </summary>
        private Item _firstSelectedItem;
        private Item _secondSelectedItem;
        /// <summary>
        /// Pending results; both are cleared when WinSequence regenerates the field and when
        /// LoseSequence starts.
        /// </summary>
        private bool _lose;
        private bool _win;

        public FieldController(SelectableItemMouseDown selectableMouseDown, Operator @operator, SwapComplete swapComplete, SelectableItemMouseEnter selectableMouseEnter, IWinDetector winDetector, Combinator combinator,
            NewFieldState newFieldState, MovesFinder movesFinder, Field field, Grouper grouper, ILoseDetector loseDetector, Hint hint, Field.View fieldView, ViewDamaged viewDamaged, GameOver gameOver, Watchers.AchievementsWatcher gameAchievementsWatcher,
            ViewsStable viewsStable, GameStart gameStart, RoomExitRequest exitRoom)
        {
            _selectableMouseDown = selectableMouseDown;
            _operator = @operator;
            _swapComplete = swapComplete;
            _selectableMouseEnter = selectableMouseEnter;
            _winDetector = winDetector;
            _combinator = combinator;
            _newFieldState = newFieldState;
            _movesFinder = movesFinder;
            _field = field;
            _grouper = grouper;
            _loseDetector = loseDetector;
            _hint = hint;
            _fieldView = fieldView;
            _viewDamaged = viewDamaged;
            _gameOver = gameOver;
            _gameAchievementsWatcher = gameAchievementsWatcher;
            _viewsStable = viewsStable;
            _gameStart = gameStart;
            _exitRoom = exitRoom;
        }

        /// <summary>
        /// Subscriptions come first so that the generation below, and everything it triggers, is
        /// observed. The model is generated without visualizing, and GameStart fires only when that
        /// operation's view completes, after LateInitialize has called VisualizeAll.
        /// </summary>
        public void Initialize()
        {
            _selectableMouseDown.Listen(OnSelectableItemMouseDown);
            _selectableMouseEnter.Listen(OnSelectableItemMouseEnter);
            _swapComplete.Listen(OnSwapComplete);
            _newFieldState.Listen(OnFieldChanged);
            _winDetector.OnWin += OnWin;
            _loseDetector.OnLose += OnLose;
            _operator.OnVisualizationComplete += OnVisualizationComplete;
            _exitRoom.Listen(OnExitRoom);
            _viewDamaged.Listen(OnViewDamaged);
            GenerateFieldOperation fieldGenerationOperation = ExecuteFieldGeneration(false);
            fieldGenerationOperation.GenerateView();
            fieldGenerationOperation.OnViewComplete(() => _gameStart.Fire());
        }

        public void Dispose()
        {
            _selectableMouseDown.Unlisten(OnSelectableItemMouseDown);
            _selectableMouseEnter.Unlisten(OnSelectableItemMouseEnter);
            _swapComplete.Unlisten(OnSwapComplete);
            _newFieldState.Unlisten(OnFieldChanged);
            _winDetector.OnWin -= OnWin;
            _loseDetector.OnLose -= OnLose;
            _operator.OnVisualizationComplete -= OnVisualizationComplete;
            _exitRoom.Unlisten(OnExitRoom);
            _viewDamaged.Unlisten(OnViewDamaged);
        }

        /// <summary>
        /// Zenject calls this after every Initialize, so the level start is reported before the
        /// generation queued in Initialize is played.
        /// </summary>
        public void LateInitialize()
        {
            _gameAchievementsWatcher.ReportLevelStart();
            _operator.VisualizeAll();
        }

        /// <summary>
        /// Each damaged-view signal plays the match sound; OnVisualizationComplete resets it with
        /// ResetSimple.
        /// </summary>
        private void OnViewDamaged(int score)
        {
            SoundFX.Sounds.MatchSound.Play();
        }

        /// <summary>
        /// The view callback is registered before UpdateModel, and the operation is then played.
        /// WinSequence passes regeneration as the callback, so the new field is generated only
        /// after the old one has visibly cleared.
        /// </summary>
        private void ClearField(Action callback = null)
        {
            _operator.GetFactory<ClearFieldOperation.Factory>().Create()
                .OnViewComplete(callback)
                .UpdateModel();

            _operator.VisualizeAll();
        }

        /// <summary>
        /// Runs when the Operator finishes playing its queued views. A loss raised while operations
        /// were queued is resolved here; otherwise the hint countdown restarts.
        /// </summary>
        private void OnVisualizationComplete()
        {
            SoundFX.Sounds.MatchSound.ResetSimple();
            if (_lose)
            {
                LoseSequence();
                return;
            }

            StartHint();
        }

        /// <summary>
        /// No hint is shown while a result is pending or when the moves list is null; delay is
        /// passed to Hint.Start unchanged.
        /// </summary>
        private void StartHint(float delay = 4)
        {
            if (_win || _lose)
                return;

            List<Coords> moves = _movesFinder.Find();

            if (moves == null)
                return;

            _hint.Start(moves, delay);
        }

        private void StopHint()
        {
            _hint.Stop();
        }

        private void OnLose()
        {
            // A pending win overrides the loss. With operations still queued, LoseSequence is
            // deferred to OnVisualizationComplete.
            _lose = !_win;
            if (_lose && _operator.Empty)
                LoseSequence();
        }

        private void OnWin()
        {
            _win = true;
            // With operations still queued, WinSequence runs later, from OnFieldChanged, once no
            // simple combinations remain; the win is reported to achievements right away either
            // way.
            if (_operator.Empty)
            {
                WinSequence();
            }

            _gameAchievementsWatcher.ReportLevelWin();
        }

        /// <summary>
        /// Generator fires the signal behind this after damage is dealt and the field refilled.
        /// Cascading combinations are damaged first, which produces another new state, so this
        /// repeats until the board settles; only then are win, loss and available moves examined.
        /// </summary>
        private void OnFieldChanged()
        {
            CombinationsContainer combinations = _combinator.FindSimpleCombinations();
            if (!combinations.IsEmpty())
            {
                _operator.GetFactory<DamageOperation.Factory>().Create(_grouper.DivideIntoGroups(combinations))
                    .UpdateModel();
                return;
            }

            if (_win)
            {
                WinSequence();
                return;
            }

            // A pending loss waits for OnVisualizationComplete, so neither a shuffle nor
            // ViewsStable is issued.
            if (_lose)
                return;

            List<Coords> moves = _movesFinder.Find();

            // A settled board with no possible move is shuffled; ViewsStable still fires
            // afterwards.
            if (moves == null || moves.Count <= 0)
            {
                _operator.GetFactory<ShuffleOperation.Factory>().Create()
                    .UpdateModel();
            }

            _viewsStable.Fire();
        }

        /// <summary>
        /// Entered repeatedly: each call damages all remaining super items, and the new field state
        /// comes back through OnFieldChanged into this method until none remain.
        /// </summary>
        private void WinSequence()
        {
            CombinationsContainer container = _combinator.FindAllSuperItems();
            if (!container.IsEmpty())
            {
                _operator.GetFactory<DamageOperation.Factory>().Create(_grouper.DivideIntoGroups(container))
                    .UpdateModel();

                return;
            }

            // Flags are cleared so the new field starts with no pending result. The multiplier
            // grows by one per win and is shown as on-screen text.
            _lose = false;
            _win = false;
            ClearField(() => ExecuteFieldGeneration());
            GameParameters.Multiplier++;
            GuiDrawer.Draw("Multiplier = " + GameParameters.Multiplier).DestroyAfter(5);

            _viewsStable.Fire();
        }

        private void LoseSequence()
        {
            _lose = false;
            _win = false;

            // Only Classic mode offers extra moves. If moves are bought, play resumes on the field
            // as OnFieldChanged leaves it: a board that settled without moves while the loss was
            // pending is shuffled then.
            if (GameParameters.Mode == GameMode.Classic)
            {
                WindowsManager.Open<BuyMovesWindow>()
                    .OnClose(bought =>
                    {
                        if (!bought)
                            ExitOnLoose();
                        else
                        {
                            OnFieldChanged();
                            _operator.VisualizeAll();
                        }
                    });

                return;
            }

            ExitOnLoose();
        }

        private void ExitOnLoose()
        {
            // ThatWasClose unlocks when exactly one cell still holds a bottom item at the moment
            // of loss.
            if (_field.GetAllCells().Count(cell => cell.Bottom != null) == 1)
            {
                Achievements.AchievementsManager.Unlock(Achievements.Achievement.Kind.ThatWasClose);
            }

            _gameOver.Fire();
            ClearField();
            
            // Captured before the finish window opens; both branches of its close handler end in
            // the menu room.
            bool levelForRate = RateWindow.Helper.LevelHighEnough;
            
            WindowsManager.Open<FinishLevelWindow>(new FinishLevelWindow.Parameters {Reason = FinishLevelWindow.Reason.Lose})
                .OnClose(accept =>
                {
                    if (levelForRate)
                    {
                        RateWindow.Helper.ShowWindow(() =>
                        {
                            RoomManager.GoTo(RoomId.Menu);
                        }); 
                        return;
                    }
            
                    RoomManager.GoTo(RoomId.Menu);
                });
        }

        /// <summary>
        /// The model updates at once; with visualize false the caller can attach view callbacks
        /// before anything plays, as Initialize does.
        /// </summary>
        private GenerateFieldOperation ExecuteFieldGeneration(bool visualize = true)
        {
            GenerateFieldOperation generateFieldOperation = _operator.GetFactory<GenerateFieldOperation.Factory>().Create();
            generateFieldOperation.UpdateModel();

            if (visualize)
            {
                _operator.VisualizeAll();
            }

            return generateFieldOperation;
        }

        /// <summary>
        /// Hover works like a drag: once an item is selected, entering another item either
        /// completes the swap through the mouse-down path or moves the selection.
        /// </summary>
        private void OnSelectableItemMouseEnter(Item item)
        {
            if (_operator.Visualizing)
                return;

            if (_firstSelectedItem == null || _firstSelectedItem == item)
                return;


            // A swap needs each item to accept the other; if either refuses, the old highlight is
            // removed and the hovered item becomes the first selection.
            if (!_firstSelectedItem.As<ISwappable>().With(s => s.CanSwap(item.As<ISwappable>())) || !item.As<ISwappable>().With(s => s.CanSwap(_firstSelectedItem.As<ISwappable>())))
            {
                (_fieldView[_firstSelectedItem] as ISelectable)?.Select(false);
                _firstSelectedItem = item;
            }
            else
            {
                OnSelectableItemMouseDown(item);
            }
        }

        /// <summary>
        /// An empty container means the swap made no match: the DoesntWorkLikeThat counter grows
        /// and the fail sound plays. A match resets that counter, plays the success sound and
        /// damages the grouped combinations.
        /// </summary>
        private void OnSwapComplete(CombinationsContainer container)
        {
            if (container.IsEmpty())
            {
                Achievements.AchievementsManager.Increment(Achievements.Achievement.Kind.DoesntWorkLikeThat, 1);
                SoundFX.Sounds.Play(SoundFX.Track.Name.SwapFail);
                ResetSelectedItems();
                return;
            }

            Achievements.AchievementsManager.Reset(Achievements.Achievement.Kind.DoesntWorkLikeThat);
            SoundFX.Sounds.Play(SoundFX.Track.Name.SwapSuccess);


            ResetSelectedItems();
            _operator.GetFactory<DamageOperation.Factory>().Create(_grouper.DivideIntoGroups(container))
                .UpdateModel();
        }

        private void ResetSelectedItems()
        {
            _firstSelectedItem = null;
            _secondSelectedItem = null;
        }

        /// <summary>
        /// First click selects and stops the hint; clicking the same item deselects and restarts
        /// it; clicking a mutually swappable item issues a swap; any other item becomes the new
        /// selection. Input is ignored while views play.
        /// </summary>
        private void OnSelectableItemMouseDown(Item item)
        {
            if (_operator.Visualizing)
                return;

            if (_firstSelectedItem == null)
            {
                SoundFX.Sounds.Play(SoundFX.Track.Name.ItemClick);
                SelectNew(item);
                StopHint();
            }
            else if (_firstSelectedItem == item)
            {
                SelectNew(active: false);
                StartHint();
            }
            else if (_firstSelectedItem.As<ISwappable>().With(s => s.CanSwap(item.As<ISwappable>())) && item.As<ISwappable>().With(s => s.CanSwap(_firstSelectedItem.As<ISwappable>())))
            {
                // Select(false) removes the highlight, but _firstSelectedItem stays set to the
                // same item, so the swap gets both items.
                SelectNew(_firstSelectedItem, false);
                _secondSelectedItem = item;

                // The result of this swap arrives later through SwapComplete, which resets the
                // selection.
                _operator.GetFactory<SwapOperation.Factory>()
                    .Create(_secondSelectedItem, _firstSelectedItem, false)
                    .UpdateModel();

                _operator.VisualizeAll();
            }
            else
            {
                SoundFX.Sounds.Play(SoundFX.Track.Name.ItemClick);
                SelectNew(item);
            }
        }

        /// <summary>
        /// Deselects the current item; if item is given, it becomes the first selection and its
        /// view gets Select(active). Views that are not ISelectable are skipped.
        /// </summary>
        private void SelectNew(Item item = null, bool active = true)
        {
            if (_firstSelectedItem != null)
            {
                (_fieldView[_firstSelectedItem] as ISelectable)?.Select(false);
                _firstSelectedItem = null;
            }

            if (item == null)
                return;

            (_fieldView[item] as ISelectable)?.Select(active);
            _firstSelectedItem = item;
        }
    }
}
