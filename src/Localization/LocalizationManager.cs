using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Localization
{
    // Loads the translation file and answers the translated texts
    public class LocalizationManager : Singleton<LocalizationManager>, IFileReadResponse
    {
        public string fileName = "localization.json";       // translation file in StreamingAssets
        public LocalizationConfig config = new LocalizationConfig();

        Dictionary<string, string> localizedText;

        IEnumerator Start()
        {
            // The file is asked for once FileReader is ready
            while (FileReader.instance == null || !FileReader.instance.IsReady())
            {
                yield return null;
            }

            FileReader.instance.ReadText(Application.streamingAssetsPath, fileName, this);
        }

        public void OnFileRead(string text)
        {
            LocalizationData data = JsonUtility.FromJson<LocalizationData>(text);
            Dictionary<string, string> table = new Dictionary<string, string>();
            foreach (LocalizationItem item in data.items)
            {
                table[item.key] = item.value;
            }
            localizedText = table;
        }

        public void OnFileRead(byte[] bytes)
        {
            OnFileRead(Encoding.UTF8.GetString(bytes));
        }

        // With no translation file every key answers itself, so the game still starts
        public void OnFileReadFailed(string filePath)
        {
            localizedText = new Dictionary<string, string>();
        }

        public bool IsReady()
        {
            return localizedText != null;
        }

        // A key with no translation answers the key itself
        public string GetLocalizedValue(string key)
        {
            string value;
            return localizedText != null && localizedText.TryGetValue(key, out value) ? value : key;
        }
    }
}
