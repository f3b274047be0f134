/*
 * Shows one leaderboard at a time, with tabs to switch between them. Selecting a board blocks
 * input, shows the dots, clears the rows, moves the tabs into the selected or hidden container and
 * requests rows asynchronously. OnRowsLoaded then sets the title, ends loading and builds one item
 * per row. Init always starts on the Classic board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Extensions;
using ValviNia.Languages;
using ValviNia.Social;
using ValviNia.SoundFX;
using Redist.Core;
using UnityEngine;

namespace ValviNia.UI.Windows.Leaderboards
{
    public class LeaderboardsWindow : Window
    {
        #region Inspector
        [SerializeField]
        TMPro.TextMeshProUGUI _title;
        [SerializeField]
        Transform _topContent;
        [SerializeField]
        Transform _bottomContent;
        [SerializeField]
        Transform _selectedTabs;
        [SerializeField] 
        Transform _hiddenTabs;
        [SerializeField]
        GameObject _separator;
        [SerializeField]
        LeaderboardItem[] _prefabs;
        [SerializeField]
        LeaderboardTab[] _tabs;
        [SerializeField]
        DotsLoadingIndicator _dotsLoadingIndicator;
        #endregion

        #region Private vars
        /// <summary>
        /// The board last requested; OnRowsLoaded reads it for the title and for time formatting.
        /// </summary>
        LeaderboardsType _current;
        #endregion

        #region Public
        public override void Init(Parameters parameters = null)
        {
            SelectLeaderboard(LeaderboardsType.Classic);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            foreach(LeaderboardTab tab in _tabs)
            {
                tab.OnClick += OnTabClick;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            foreach(LeaderboardTab tab in _tabs)
            {
                tab.OnClick -= OnTabClick;
            }
        }
        #endregion

        #region Private
        void OnTabClick(LeaderboardsType type)
        {
            // Clicking the tab already shown does nothing, so the rows are not reloaded.
            if(_current == type)
            {
                return;
            }

            SelectLeaderboard(type);
        }

        void SelectLeaderboard(LeaderboardsType type)
        {
            _current = type;

            IndicateLoading(true);

            // worldPositionStays is false, so each container's layout positions the moved tabs.
            _tabs.ForEach(x => x.transform.SetParent(x.Leaderboard == type ? _selectedTabs : _hiddenTabs, false));
            Social.Leaderboards.GetRows(Social.Leaderboards.Convert(type), OnRowsLoaded);
        }

        void OnRowsLoaded(IEnumerable<LeaderboardInfo> leaderboardInfos)
        {
            if(leaderboardInfos == null)
            {
                return;
            }

            // The key is built from the enum name: Classic yields ClassicLeaderboardTitle, and
            // Enum.Parse throws if no such LocalizationItem exists.
            _title.text = Localization.GetText((LocalizationItem)Enum.Parse(typeof(LocalizationItem), _current + "LeaderboardTitle"));
            // Also clears the view again before the new rows are added.
            IndicateLoading(false);

            IList<LeaderboardInfo> infos = leaderboardInfos as IList<LeaderboardInfo> ?? leaderboardInfos.ToList();

            // When any rank exceeds 8, the split goes by list position rather than by rank: rows 0
            // to 4 go above the separator and the rest below. For example, ranks 1 to 5 followed
            // by 20 and 21 put 20 and 21 under it.
            bool separatorNeeded = infos.Any(i => i.Rank > 8);
            infos.ForEach((info, i) =>
                          {
                              // Prefab 1 marks the signed-in player's own row; every other row
                              // uses prefab 0.
                              LeaderboardItem prefab = _prefabs[SocialPlatform.Profile.Id == info.ID ? 1 : 0];
                              LeaderboardItem item = Instantiate(prefab);
                              bool formatAsTime = (_current == LeaderboardsType.Time);
                              item.Initialize(info.Name, info.Points, info.Rank, 0, formatAsTime);
                          
                              if(!separatorNeeded)
                              {
                                  item.transform.SetParent(_topContent, false);
                                  return;
                              }

                              item.transform.SetParent(i < 5 ? _topContent : _bottomContent, false);
                          });

            _separator.SetActive(separatorNeeded);
        }

        void IndicateLoading(bool loading)
        {
            // Whether loading starts or ends, the content is cleared, so rows from different
            // boards never mix.
            Blocker.SetActive(loading);
            _dotsLoadingIndicator.SetActive(loading);
            
            ClearView();
        }

        void ClearView()
        {
            _separator.SetActive(false);
            _topContent.DestroyChildren();
            _bottomContent.DestroyChildren();
        }
        #endregion
    }
}
