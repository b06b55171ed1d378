/*
 * At Start, copies settings from LocalizationManager's shared config onto the sibling Text: the
 * title or content font chosen by fontType, and the point size of the config entry that matches
 * fontSize.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TeltaNix.Localization
{
    // Gives a localized Text the configured font and the size of its category
    [RequireComponent(typeof(Text))]
    public class LocalizedFont : MonoBehaviour
    {
        public enum FontType { Title, Content }
        public enum FontSize { Small, Medium, Large }

        public FontType fontType;
        public FontSize fontSize;

        void Start()
        {
            // Without a LocalizationManager in the scene, the Text keeps its authored font and
            // size.
            if (LocalizationManager.instance == null)
            {
                return;
            }

            LocalizationConfig config = LocalizationManager.instance.config;
            Text text = GetComponent<Text>();

            // Unassigned fonts and categories with no entry keep the prefab's
            Font font = fontType == FontType.Title ? config.titleFont : config.contentFont;
            if (font != null)
            {
                text.font = font;
            }

            if (config.fontConfigs != null)
            {
                // Every entry that matches is applied, so if fontSize has duplicate entries, the
                // last one in the list wins.
                foreach (FontConfig fontConfig in config.fontConfigs)
                {
                    if (fontConfig.fontSize == fontSize)
                    {
                        text.fontSize = fontConfig.size;
                    }
                }
            }
        }
    }
}
