/*
 * Achievement variant of the sliding popup: callers chain SetAchievement and OnComplete on the
 * pending entry, then call Show to queue it. When its turn comes, the reward sound plays, the
 * sprite and callback are applied, the panel slides down, the icon grows from zero, the panel
 * returns, and the callback runs once.
 */
using System;
using ValviNia.Achievements;
using ValviNia.Languages;
using ValviNia.SoundFX;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ValviNia.UI.Windows
{
    public class AchievementPopup : Popup
    {
#region Inspector
        [SerializeField]
        Image _icon;
        [SerializeField]
        Sprite[] _sprites;
#endregion

#region Events
        private event Action AfterShowCallback;
#endregion

#region Nested
        /// <summary>
        /// Shadows Popup.Data, so GetEditableData&lt;Data&gt; in this class creates achievement
        /// entries, each preset with the localized achievement message that SetText can still
        /// replace.
        /// </summary>
        class Data : Popup.Data
        {
            public Achievement.Kind Achievement;
            public Action Callback;

            public Data()
            {
                Message = Localization.GetText(LocalizationItem.MessageAchievement);
            }
        }
#endregion

#region Public
        public AchievementPopup OnComplete(Action callback)
        {
            GetEditableData<Data>().Callback = callback;
            return this;
        }
        public AchievementPopup SetAchievement(Achievement.Kind type)
        {
            GetEditableData<Data>().Achievement = type;
            return this;  
        }

        public override void ShowNext(Action callback = null)
        {
            Sounds.Play(Track.Name.Reward);
            base.ShowNext(callback);
        }
#endregion

#region Protected
        protected override void ShowPrep(Popup.Data data)
        {
            base.ShowPrep(data);

            Data acData = data as Data;
            if(acData == null)
            {
                return;
            }

            AfterShowCallback = acData.Callback;
            SetSprite(acData.Achievement);
        }

        protected override void Refresh()
        {
            base.Refresh();

            // A scale of (0,0,1) collapses the icon, so it stays invisible until OnReachDown grows
            // it.
            _icon.rectTransform.localScale = Vector3.forward;
        }

        protected override void OnReachDown()
        {
            // Replaces the base behaviour of going up at once: the icon grows to full size over
            // 0.2 s, and only then does GoUp start the return.
            _icon.rectTransform.DOScale(Vector3.one, 0.2f).OnComplete(GoUp);
        }

        protected override void OnReachUp()
        {
            // The base call runs first, so the queue's continuation starts before this entry's own
            // callback runs.
            base.OnReachUp();

            if(AfterShowCallback != null)
            {
                AfterShowCallback();
            }
            AfterShowCallback = null;
        }
#endregion

#region Private
        void SetSprite(Achievement.Kind id)
        {
            // Sprites are indexed by enum value: with three sprites, kind 2 uses _sprites[2] and
            // kind 3 throws.
            if((int)id >= _sprites.Length)
            {
                throw new IndexOutOfRangeException("No sprite for " + id);
            }

            _icon.sprite = _sprites[(int)id];
        }
#endregion
    }
}
