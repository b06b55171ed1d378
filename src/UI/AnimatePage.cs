/*
 * Opens and closes a UI page, either by firing the Animator's Open or Close trigger or by
 * finishing at once. Open and Close call the parameterless OnOpenEnded and OnCloseEnded directly
 * when animation is off. Those methods complete the step by raising the static OpenEnded or
 * CloseEnded event with the page's GameObject. Every page enabled at that moment receives the
 * event through its protected overloads, which subclasses override. Enabling a page also shows or
 * hides the banner ad according to displayBanner, and disabling it hides the banner.
 */
using UnityEngine;
using System;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Utils;

namespace TeltaNix.UI
{
    // Open/Close with animation, CARE !!! Must attatch Animator
    [RequireComponent(typeof(Animator))]
    public class AnimatePage : MonoBehaviour
    {

        // Parameters Name
        protected const string OPEN_TRIGGER = "Open";
        protected const string CLOSE_TRIGGER = "Close";

        // actions
        public static Action<GameObject> OpenEnded;
        /// <summary>
        /// Both events are static and shared by every page that is enabled, so one page finishing
        /// its open notifies all enabled pages, itself included. Handlers tell the pages apart by
        /// the GameObject argument.
        /// </summary>
        public static Action<GameObject> CloseEnded;

        public bool displayBanner = true;
        public bool closeWithAnimation;
        public bool openWithAnimation = true;
        protected Animator animator;

        protected virtual void Awake()
        {
            animator = GetComponent<Animator>();
            if (animator == null)
            {
                Debug.LogErrorFormat("Animator not found. [ {0} ]", gameObject);
            }
        }

        protected virtual void OnEnable()
        {
            OpenEnded += OnOpenEnded;
            CloseEnded += OnCloseEnded;
            if (AdsManager.instance != null)
            {
                if (displayBanner)
                {
                    AdsManager.instance.ShowBannerAd();
                }
                else
                {
                    AdsManager.instance.HideBannerAd();
                }
            }
        }

        protected virtual void OnDisable()
        {
            OpenEnded -= OnOpenEnded;
            CloseEnded -= OnCloseEnded;
            if (AdsManager.instance != null)
            {
                // The banner is hidden on any disable, even for pages with displayBanner set; the
                // next page to be enabled sets it again.
                AdsManager.instance.HideBannerAd();
            }
        }

        // Open Window
        public virtual void Open()
        {
            gameObject.SetActive(true);
            if (openWithAnimation)
            {
                animator.SetTrigger(OPEN_TRIGGER);
            }
            else
            {
                // Without animation the open completes inside this call, so OpenEnded fires before
                // Open returns.
                OnOpenEnded();
            }
        }

        // Close Window
        public virtual void Close(bool playSound = false)
        {
            if (playSound && AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(0.7f);
            }

            if (closeWithAnimation)
            {
                animator.SetTrigger(CLOSE_TRIGGER);
            }
            else
            {
                OnCloseEnded();
            }
        }

        public virtual void OnOpenEnded()
        {
            OpenEnded(gameObject);
        }

        public virtual void OnCloseEnded()
        {
            // Deactivating runs OnDisable first, which unsubscribes this page, so it gets no close
            // notice for itself, and with no other page open nobody listens.
            gameObject.SetActive(false);
            if (CloseEnded != null)
            {
                CloseEnded(gameObject);
            }
        }

        protected virtual void OnOpenEnded(GameObject obj)
        {
        }

        protected virtual void OnCloseEnded(GameObject obj)
        {
        }
    }
}
