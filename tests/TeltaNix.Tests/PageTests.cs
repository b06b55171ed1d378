/*
 * Checks page and window behaviour on the stub engine. PageTests uses a Page subclass that records
 * the OnOpenEnded and OnCloseEnded notices it receives. It checks that opens and closes are
 * announced to a page already open, that the banner follows the displayBanner of the page opened
 * last, and that an animated close sets Animator triggers, plays the click and deactivates only
 * when OnCloseEnded runs. WindowTests is itself the IWindowResponse, so its answers list shows
 * which window id each button reported, with and without a LocalizationManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Localization;
using TeltaNix.UI;
using TeltaNix.Window;
using Xunit;

namespace TeltaNix.Tests
{
    public class PageTests : SceneTest
    {
        // A page that notes the notices it hears
        class Page : AnimatePage
        {
            public readonly List<string> heard = new List<string>();

            /// <summary>
            /// The argument is the page that finished opening; the first test expects menu to hear
            /// its own opening as well as shop's.
            /// </summary>
            protected override void OnOpenEnded(GameObject obj)
            {
                heard.Add("open " + obj.name);
            }

            protected override void OnCloseEnded(GameObject obj)
            {
                heard.Add("close " + obj.name);
            }
        }

        Page MakePage(string name, bool displayBanner)
        {
            Page page = Make(name).AddComponent<Page>();
            page.displayBanner = displayBanner;
            // Without animation, Open and Close finish at once, so these tests run no frames.
            page.openWithAnimation = false;
            return page;
        }

        [Fact]
        public void OpenAndCloseTellOtherOpenPagesAndSetTheBanner()
        {
            GameObject ads = Make("Ads");
            ads.AddComponent<AdsManager>();
            ads.SetActive(true);
            Page menu = MakePage("Menu", true);
            Page shop = MakePage("Shop", false);
            menu.Open();
            Assert.True(AdsManager.instance.bannerShown);
            shop.Open();
            // Opening shop, whose displayBanner is false, hides the banner that menu showed.
            Assert.False(AdsManager.instance.bannerShown);
            shop.Close();
            Assert.False(shop.gameObject.activeSelf);
            // Menu stays open throughout, so it hears every open and close, its own opening
            // included.
            Assert.Equal(new[] { "open Menu", "open Shop", "close Shop" }, menu.heard);
        }

        [Fact]
        public void AnimatedCloseWaitsForItsEndPlaysTheClickAndTheLastPageClosesCleanly()
        {
            GameObject audio = Make("Audio");
            audio.AddComponent<AudioPlayer>().sfxClip = new AudioClip();
            audio.SetActive(true);
            Page page = MakePage("Settings", true);
            page.openWithAnimation = true;
            page.closeWithAnimation = true;
            page.Open();
            page.Close(true);
            // The stub Animator never clears triggers, so both the open and the close triggers are
            // still present.
            Assert.Equal(new[] { "Open", "Close" }, page.GetComponent<Animator>().triggers);
            // With closeWithAnimation, the page stays active until the close clip ends.
            Assert.True(page.gameObject.activeSelf);
            // Close(true) plays the click exactly once through AudioPlayer, at volume 0.7.
            Assert.Equal(0.7f, audio.GetComponent<AudioSource>().played.Single().Value);
            // The close clip's end, with no other page open
            page.OnCloseEnded();
            // Only the close-ended notice deactivates the page.
            Assert.False(page.gameObject.activeSelf);
        }
    }

    public class WindowTests : SceneTest, IWindowResponse
    {
        readonly List<string> answers = new List<string>();

        void IWindowResponse.OnConfirm(int windowId)
        {
            answers.Add("confirm " + windowId);
        }

        void IWindowResponse.OnCancel(int windowId)
        {
            answers.Add("cancel " + windowId);
        }

        CustomWindowController MakeWindow()
        {
            GameObject gameObject = Make("Window");
            CustomWindowController window = gameObject.AddComponent<CustomWindowController>();
            // With no animation, the Close inside OnConfirm deactivates the window at once, as
            // asserted right after it.
            window.openWithAnimation = false;
            window.messageText = gameObject.AddComponent<Text>();
            window.confirmButton = Make("Confirm");
            window.confirmButtonText = window.confirmButton.AddComponent<Text>();
            window.cancelButton = Make("Cancel");
            window.cancelButtonText = window.cancelButton.AddComponent<Text>();
            window.tapButton = Make("Tap");
            window.closeButton = Make("Close");
            gameObject.SetActive(true);
            return window;
        }

        [Fact]
        public void KeysShowTranslationsAndTheButtonsCloseAndAnswer()
        {
            GameObject managers = Make("Managers");
            managers.AddComponent<LocalizationManager>();
            managers.SetActive(true);
            // Hands the translation JSON straight to OnFileRead, without FileReader, so the table
            // is ready before the window is initialized.
            LocalizationManager.instance.OnFileRead("{\"items\":[{\"key\":\"QUIT\",\"value\":\"Quit?\"},{\"key\":\"YES\",\"value\":\"Yes\"}]}");
            CustomWindowController window = MakeWindow();
            window.Initialize(3, this, new CustomWindow { textKey = "QUIT", confirmKey = "YES", cancelKey = "NO", cancelActive = false, closeActive = true });
            // NO has no entry in the table, so GetLocalizedValue answers the key itself.
            Assert.Equal(new[] { "Quit?", "Yes", "NO" }, new[] { window.messageText.text, window.confirmButtonText.text, window.cancelButtonText.text });
            // In order: confirm, cancel, tap and close buttons; with cancelActive false and
            // closeActive true, only confirm and close are shown.
            Assert.Equal(new[] { true, false, false, true }, new[] { window.confirmButton.activeSelf, window.cancelButton.activeSelf, window.tapButton.activeSelf, window.closeButton.activeSelf });
            window.OnConfirm();
            Assert.False(window.gameObject.activeSelf);
            // Reopening lets OnCancel close the window again; both answers carry the same window
            // id, 3.
            window.Open();
            window.OnCancel();
            Assert.Equal(new[] { "confirm 3", "cancel 3" }, answers);
        }

        [Fact]
        public void WithoutLocalizationTheKeyFormLeavesTheWindowUntouched()
        {
            CustomWindowController window = MakeWindow();
            // No LocalizationManager is made in this test, and Initialize then leaves the texts
            // unset and the confirm button inactive.
            window.Initialize(3, this, new CustomWindow { textKey = "QUIT" });
            Assert.Null(window.messageText.text);
            Assert.False(window.confirmButton.activeSelf);
            window.OnConfirm();
            // OnConfirm reports nothing here, even though this test was passed to Initialize as
            // the responder.
            Assert.Empty(answers);
        }
    }
}
