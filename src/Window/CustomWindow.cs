/*
 * Fills a dialog window with a message and the confirm and cancel labels, and sets which of its
 * four buttons are shown. It then hands the window id and the response object to
 * WindowController.Initialize. A CustomWindow value holds localization keys and button flags. The
 * first Initialize overload looks each key up through LocalizationManager and passes the resulting
 * strings to the string overload, which sets up the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Localization;

namespace TeltaNix.Window
{
    // Entry point of custom window
    [System.Serializable]
    public class CustomWindow
    {
        public string textKey;      // message
        public string confirmKey;   // OK
        public string cancelKey;    // Cancel
        public bool confirmActive = true;
        public bool cancelActive = true;
        public bool tapActive = false;
        public bool closeActive = false;
    }

    public class CustomWindowController : WindowController
    {
        public Text messageText;
        public Text confirmButtonText;
        public Text cancelButtonText;
        public GameObject confirmButton;
        public GameObject cancelButton;
        public GameObject tapButton;
        public GameObject closeButton;

        public void Initialize(int windowId, IWindowResponse responser, CustomWindow customWindow)
        {
            // Without a localization manager the window is left unfilled, and base.Initialize is
            // never called.
            if (LocalizationManager.instance == null)
            {
                return;
            }

            Initialize(
                windowId, responser, LocalizationManager.instance.GetLocalizedValue(customWindow.textKey), LocalizationManager.instance.GetLocalizedValue(customWindow.confirmKey),
                LocalizationManager.instance.GetLocalizedValue(customWindow.cancelKey),
                customWindow.confirmActive,
                customWindow.cancelActive,
                customWindow.tapActive,
                customWindow.closeActive);
        }

        /// <summary>
        /// These defaults match CustomWindow's field defaults: confirm and cancel are shown, tap
        /// and close are hidden.
        /// </summary>
        public void Initialize(int windowId, IWindowResponse responser, string text, string confirm, string cancel, bool confirmActive = true, bool cancelActive = true, bool tapActive = false, bool closeActive = false)
        {
            messageText.text = text;
            confirmButtonText.text = confirm;
            cancelButtonText.text = cancel;

            // Buttons are toggled with SetActive, and their labels are written whether or not they
            // are shown.
            confirmButton.SetActive(confirmActive);
            cancelButton.SetActive(cancelActive);
            tapButton.SetActive(tapActive);
            closeButton.SetActive(closeActive);

            base.Initialize(windowId, responser);
        }
    }
}
