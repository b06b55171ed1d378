/*
 * Keeps one persistent game manager that carries the ROFLSettings asset and decides whether debug
 * messages are printed. Its Start coroutine polls once per frame until the localization manager
 * exists and reports ready. It then reads the ENABLE_DEBUG entry to switch logging on or off. Only
 * after that does it initialize the ads and services managers, each one only if its instance
 * exists.
 */
using UnityEngine;
using TeltaNix.Utils;
using System.Collections;
using TeltaNix.Localization;
using TeltaNix.Bridge;

namespace TeltaNix.Manager
{
    // Rofl game manager
    public class ROFLManager : Singleton<ROFLManager>
    {
        // rofl play setting
        public ROFLSettings settings;

        // For debugging
        static bool enableDebug = false;
        const string ENABLE_DEBUG = "ENABLE_DEBUG";
        /// <summary>
        /// Debug logging is on only when the localized value under ENABLE_DEBUG equals "1" exactly;
        /// values such as "true" or " 1" leave it off.
        /// </summary>
        const string ENABLE_DEBUG_VALUE = "1";

        protected override void Awake()
        {
            if (settings == null)
            {
                Debug.LogError("Please assign ROFLSettings...");
            }
            base.Awake();

            // dont destroy game object
            DontDestroyOnLoad(gameObject);
        }

        // Use this for initialization
        IEnumerator Start()
        {
            while (LocalizationManager.instance == null || !LocalizationManager.instance.IsReady())
            {
                yield return new WaitForEndOfFrame();
            }

            // for debug
            enableDebug = LocalizationManager.instance.GetLocalizedValue(ENABLE_DEBUG).Equals(ENABLE_DEBUG_VALUE) ? true : false;

            // Initialize ads manager
            if (AdsManager.instance != null)
            {
                AdsManager.instance.Initialize();
            }

            // Initialize services manager
            if (ServicesManager.instance != null)
            {
                ServicesManager.instance.Initialize();
            }
        }

        public void StartStage()
        {
        }

        public void LeaveStage(bool diffuse)
        {
        }

        // logging message
        public static void Log(string log)
        {
            // enableDebug stays false until Start has read the localized flag, so messages logged
            // before that are dropped, while LogError always prints.
            if (enableDebug)
            {
                Debug.Log(log);
            }
        }

        // logging errors
        public static void LogError(string log)
        {
            Debug.LogError(log);
        }
    }
}
