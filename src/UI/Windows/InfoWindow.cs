/*
 * Shows a message dialog whose header text, message text and visible buttons come from the
 * InfoWindow.Parameters passed to Init. Accept closes with true, and cancel uses the base window's
 * close handler; click listeners exist only while the window is enabled.
 */
using ValviNia.Extensions;
using ValviNia.Languages;
using ValviNia.SoundFX;
using UnityEngine;
using UnityEngine.UI;

namespace ValviNia.UI.Windows
{
    public class InfoWindow : Window
    {
        [SerializeField]
        Button _acceptButton;
        [SerializeField]
        Button _cancelButton;
        [SerializeField]
        TMPro.TextMeshProUGUI _header;
        [SerializeField]
        TMPro.TextMeshProUGUI _message;

        public override void Init(Window.Parameters parameters = null)
        {
            Parameters infoParameters = parameters as Parameters;
            // Any other parameter type, or null, leaves the previous header, message and buttons
            // untouched.
            if(infoParameters == null)
            {
                return;
            }
            
            // Each LocalizedText is refreshed once and then disabled before its text is
            // overwritten below with the caller's strings.
            LocalizedText localized = _message.GetComponent<LocalizedText>();
            if(localized != null)
            {
                localized.UpdateText();
                localized.enabled = false;
            }
            localized = _header.GetComponent<LocalizedText>();
            if(localized != null)
            {
                localized.UpdateText();
                localized.enabled = false;
            }

            _message.text = infoParameters.Message;
            _header.text = infoParameters.Header;
            // The header's parent container is hidden when the header is null or empty, as happens
            // with the message-only constructor.
            _header.transform.parent.gameObject.SetActive(!string.IsNullOrEmpty(_header.text));

            DialogButtons buttons = infoParameters.Buttons;
            // Buttons is a flag set: Accept | Cancel shows both buttons, while Accept alone hides
            // cancel.
            _acceptButton.gameObject.SetActive((buttons & DialogButtons.Accept) != 0);
            _cancelButton.gameObject.SetActive((buttons & DialogButtons.Cancel) != 0);
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _acceptButton.onClick.AddListener(OnAccept);
            _cancelButton.onClick.AddListener(OnCloseClick);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // RemoveAllListeners also drops any listener that other code added to these buttons.
            _acceptButton.onClick.RemoveAllListeners();
            _cancelButton.onClick.RemoveAllListeners();
        }

        void OnAccept()
        {
            Close(true);
        }

        public class Parameters : Window.Parameters
        {
            public DialogButtons Buttons;
            public string Header;

            public string Message;

            public Parameters(string message, DialogButtons buttons = DialogButtons.Accept)
            {
                Message = message;
                Buttons = buttons;
            }

            public Parameters(string message, string header, DialogButtons buttons = DialogButtons.Accept)
            {
                Message = message;
                Header = header;
                Buttons = buttons;
            }
        }
    }
}
