/*
 * Wraps Unity PlayerPrefs in a singleton component. Every setter stores the value and calls
 * PlayerPrefs.Save right away, so the value is written to disk without waiting. Every getter
 * returns the stored value, or the given default when the key is absent.
 */
using UnityEngine;
using TeltaNix.Manager;

namespace TeltaNix.Utils
{
    public class PlayerPrefsManager : Singleton<PlayerPrefsManager>
    {
        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            // Saving inside each setter means one disk write per call.
            PlayerPrefs.Save();
        }

        public int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
            PlayerPrefs.Save();
        }

        public float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }
    }
}
