/*
 * Base class for menu buttons that stay locked until a given level. When locked, the button is not
 * interactable, uses a locked sprite, colour and (except in Japanese) font material, and shows a
 * "not available" message with the opening level filled in. Subclasses decide the state, pass it
 * to UpdateState and supply OnClick. The original material and colour are saved at injection so
 * unlocking can restore them, and a language change rebuilds both texts from the saved state.
 */
using System;
using ValviNia.Game;
using ValviNia.IAPs;
using ValviNia.Languages;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace ValviNia.Menu
{
    public abstract class LockingButton : SwitchingSprite
    {
        [SerializeField] private LocalizationItem _openTextItem;
        [SerializeField] private int _opensOnLevel;
        [SerializeField] private Color _lockedTextColor;
        [SerializeField] private Material _lockedMaterial;

        protected Button Button;
        protected TextMeshProUGUI Text;

        private Color _originalTextColor;

        private string _originalText;
        private string _lockedText;
        
        private Material _originalTextMaterial;

        /// <summary>
        /// Holds the last state passed to UpdateState, so UpdateTexts can pick the right text after
        /// a language change. It is false until UpdateState first runs.
        /// </summary>
        private bool _interactible;
        
        protected abstract void OnClick();

        protected override void UpdateState(bool interactible)
        {
            base.UpdateState(interactible);

            _interactible = interactible;

            Button.interactable = _interactible;
            
            // In Japanese the font material is left unchanged, and only the colour and text show
            // the locked state.
            if(Localization.CurrentLanguage != Language.Jp)
                Text.fontMaterial = _interactible ? _originalTextMaterial : _lockedMaterial;
            
            Text.color = _interactible ? _originalTextColor : _lockedTextColor;

            UpdateTexts();
        }

        protected virtual void OnEnable()
        {
            Button.onClick.AddListener(OnClick);
            Localization.Changed += LocalizationOnChanged;
        }

        protected virtual void OnDisable()
        {
            // This clears every listener on the Button, so enabling again adds back a single
            // OnClick.
            Button.onClick.RemoveAllListeners();
            Localization.Changed -= LocalizationOnChanged;
        }

        private void LocalizationOnChanged(Language language)
        {
            UpdateTexts();
        }

        [Inject]
        private void Construct(Button button, TextMeshProUGUI text)
        {
            Button = button;
            Text = text;

            _originalTextMaterial = text.fontMaterial;

            // If no locked material is assigned, the original material is used in both states.
            if (_lockedMaterial == null) 
                _lockedMaterial = _originalTextMaterial;
            
            _originalTextColor = Text.color;
        }
        
        private void UpdateTexts()
        {
            _originalText = Localization.GetText(_openTextItem);
            // The localized message is a format string, and its placeholder receives
            // _opensOnLevel. For example, a button set to open on level 8 puts 8 into the message.
            _lockedText = string.Format(Localization.GetText(LocalizationItem.MessageNotAvailible), _opensOnLevel);
            
            Text.text = _interactible ? _originalText : _lockedText;
        }
    }
}
