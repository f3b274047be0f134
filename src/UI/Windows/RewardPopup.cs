/*
 * Shows a popup for one rewarded resource type and amount. The setter methods write into the
 * pending popup data and return the popup for chaining. ShowPrep then copies the icon, texts and
 * completion callback into the view and sizes the amount row. When the popup reaches its low
 * point, the icon grows from zero to full size, and two frames later the callback runs once and
 * the popup goes back up.
 */
using System;
using System.Collections;
using ValviNia.Analytics;
using ValviNia.Languages;
using ValviNia.Sprites;
using DG.Tweening;
using Redist.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.UI.Windows
{
    public class RewardPopup : Popup
    {
        [SerializeField] private TextMeshProUGUI _amount;
        [SerializeField] private Image _icon;

        /// <summary>
        /// Holds the callback of the popup being shown; it is cleared after it runs, so it fires
        /// once.
        /// </summary>
        private event Action AfterShowCallback;

        public RewardPopup SetResource(Resource.Type type)
        {
            GetEditableData<Data>().Reward = type;
            return this;
        }

        public RewardPopup SetAmount(int amount)
        {
            GetEditableData<Data>().Amount = amount;

            return this;
        }

        public RewardPopup OnComplete(Action callback)
        {
            GetEditableData<Data>().Callback = callback;

            return this;
        }

        public override void ShowNext(Action callback = null)
        {
            SoundFX.Sounds.Play(SoundFX.Track.Name.Reward);

            base.ShowNext(callback);
        }

        protected override void ShowPrep(Popup.Data data)
        {
            base.ShowPrep(data);

            var rewardData = data as Data;

            // Data of another type gets only the base preparation.
            if (rewardData == null)
                return;

            _icon.sprite = SpriteCollection.Get(rewardData.Reward);

            UpdateTexts(rewardData);

            FitSizes();

            AfterShowCallback = rewardData.Callback;
        }

        protected override void OnReachDown()
        {
            _icon.rectTransform.DOScale(Vector3.one, 0.2f).OnComplete(() =>
                                                                      {
                                                                          StartCoroutine(WaitTillEnd());
                                                                      });
        }

        private IEnumerator WaitTillEnd()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            AfterShowCallback?.Invoke();
            AfterShowCallback = null;

            GoUp();
        }

        private void FitSizes()
        {
            // Refreshes the layout so that preferredWidth reflects the new amount text.
            Canvas.ForceUpdateCanvases();

            var textTransform = _amount.rectTransform;
            var imageTransform = _icon.rectTransform;
            var parent = textTransform.parent as RectTransform;

            if (parent == null)
                return;

            var preferredWidth = _amount.preferredWidth;
            textTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, preferredWidth);
            // The parent width is text plus icon plus 5, for example 40 + 60 + 5 = 105.
            parent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, preferredWidth + imageTransform.sizeDelta.x + 5);

            imageTransform.anchoredPosition = Vector2.zero;
            textTransform.anchoredPosition  = Vector2.zero;            

            var layout = textTransform.GetComponentInParent<HorizontalLayoutGroup>();
            // Turning the layout group off and on makes it lay out its children again with the new
            // sizes.
            layout.enabled = false;
            layout.enabled = true;

            // Starts the icon at zero so that OnReachDown can scale it up to full size.
            imageTransform.localScale = Vector2.zero;
        }

        private void UpdateTexts(Data data)
        {
            Message.text = data.Message;
           // An amount of 1 or less shows no number, while 30 shows "30".
           _amount.text = data.Amount > 1 ? data.Amount.ToString() : string.Empty;
        }

        private class Data: Popup.Data
        {
            public Resource.Type Reward;
            public int Amount;
            public Action Callback;

            public Data()
            {
                // Every reward popup starts with the localized reward message.
                Message = Localization.GetText(LocalizationItem.MessageReward);
            }
        }
    }
}
