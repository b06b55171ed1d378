using System.Collections.Generic;
using UnityEngine;

namespace TeltaNix.Localization
{
    // Entry point of json file
    [System.Serializable]
    public class LocalizationData
    {
        /// <summary>
        /// Serialized from the JSON file; each entry pairs a key with its translated text.
        /// </summary>
        public LocalizationItem[] items;
    }

    // Entry point of item array
    [System.Serializable]
    public class LocalizationItem
    {
        public string key;      // Localization Key
        public string value;    // Content
    }

    // Entry point of localization configuration
    [System.Serializable]
    public class LocalizationConfig
    {
        /// <summary>
        /// Fonts assigned here replace the prefab fonts for every localized text of that kind.
        /// </summary>
        public Font titleFont;      // Title Font => Main title
        public Font contentFont;    // Content Font => Content, Button text, etc.

        // Use this if each language's font size is different
        // If not use this, apply default size of prefab
        public List<FontConfig> fontConfigs;

    }

    // Entry point of font configuration
    [System.Serializable]
    public class FontConfig
    {
        /// <summary>
        /// Each entry sets the pixel size for one font size category; categories without an entry
        /// keep the prefab size.
        /// </summary>
        public LocalizedFont.FontSize fontSize;
        public int size;
    }
}
