/*
 * Starts a game in the serialized mode, or opens the lives shop page when the player has no lives.
 * Classic mode is unlocked from Start. The other modes unlock at player level 8, which is checked
 * at Start and again on each LevelChanged event while the button is enabled.
 */
using System;
using ValviNia.Analytics;
using ValviNia.Game;
using ValviNia.IAPs;
using ValviNia.Model;
using ValviNia.Rooms;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Shop;
using UnityEngine;
using Zenject;

namespace ValviNia.Menu
{
    [RequireComponent(typeof(UnityEngine.UI.Button))]
    public class PlayButton : LockingButton
    {
        [SerializeField] private GameMode _mode;
        
        protected override void OnEnable()
        {
            base.OnEnable();
            Root.Player.Progress.LevelChanged += OnDataChanged;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Root.Player.Progress.LevelChanged -= OnDataChanged;
        }

        protected override void OnClick()
        {
            // With zero lives or fewer, the lives shop opens and the method returns, so no
            // counters change and no room switch happens.
            if (Resource.Get(Resource.Type.Lives) <= 0)
            {
                WindowsManager.Open<ShopWindow>(new ShopWindow.Parameters(ShopPageName.Lives));
                return;
            }
            
            // The mode is set and the multiplier reset to 0 before the room changes.
            GameParameters.Mode = _mode;
            GameParameters.Multiplier = 0;
            
            // GamesPlayed goes up on every start, and ClassicPlayed goes up only in Classic mode.
            ++Root.Player.GamesPlayed;

            if (_mode == GameMode.Classic)
                ++Root.Player.ClassicPlayed;
            
            Events.ClickStartGame();
            RoomManager.GoTo(RoomId.Game);
        }

        private void OnDataChanged(int level)
        {
            if (_mode == GameMode.Classic)
                return;
            
            // A level of 8 or more unlocks the button; a lower level never locks it again here.
            if (level >= 8)
                UpdateState(true);
        }

        private void Start()
        {
            if (_mode == GameMode.Classic)
            {
                UpdateState(true);
                return;
            }
            
            UpdateState(Root.Player.Progress.Level >= 8);
        }
    }
}
