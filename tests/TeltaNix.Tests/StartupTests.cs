/*
 * Drives the game's startup managers inside a test scene and checks the results through the
 * captured log and the managers' singletons. LoadScene puts FileReader, LocalizationManager,
 * ROFLManager, AdsManager and ServicesManager on one inactive object, sets their fields, then
 * activates it. A few frames then let the translation read finish before the other managers count
 * as initialized. Other tests cover a duplicate ROFLManager, PlayerPrefsManager values read back
 * through a freshly loaded PlayerPrefs, LocalizedFont applying the configured font and size, and
 * FileReader delivering queued reads to the test class itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Bridge;
using TeltaNix.Localization;
using TeltaNix.Manager;
using TeltaNix.Utils;
using Xunit;

namespace TeltaNix.Tests
{
    public class StartupTests : SceneTest
    {
        /// <summary>
        /// items is a raw JSON fragment of comma-separated objects, spliced into the items array
        /// without escaping; null writes no file. settings may be null to reach the
        /// missing-settings path.
        /// </summary>
        void LoadScene(string items, ROFLSettings settings)
        {
            // With no items there is no translation file
            string fileName = items == null ? "missing.json" : "test.json";
            if (items != null)
            {
                // test.json is rewritten on each call, so entries from an earlier test don't carry
                // into the next.
                File.WriteAllText(Path.Combine(Application.streamingAssetsPath, fileName), "{\"items\":[" + items + "]}");
            }
            GameObject managers = Make("Managers");
            managers.AddComponent<FileReader>();
            managers.AddComponent<LocalizationManager>().fileName = fileName;
            managers.AddComponent<ROFLManager>().settings = settings;
            managers.AddComponent<AdsManager>();
            managers.AddComponent<ServicesManager>();
            // Activation comes last, so every field set above is in place when the components
            // wake.
            managers.SetActive(true);
        }

        [Fact]
        public void StartUpWaitsForTranslationsThenTurnsDebugOnAndInitializesBridges()
        {
            LoadScene("{\"key\":\"ENABLE_DEBUG\",\"value\":\"1\"},{\"key\":\"TITLE\",\"value\":\"Hello\"}", ScriptableObject.CreateInstance<ROFLSettings>());
            Assert.False(AdsManager.instance.initialized);
            // Ads stay uninitialized until the translations are read; three frames are enough here
            // for the streaming-assets read to finish.
            Frames(3);
            Assert.True(LocalizationManager.instance.IsReady());
            Assert.Equal("Hello", LocalizationManager.instance.GetLocalizedValue("TITLE"));
            // An unknown key comes back as the key itself, not as null or an empty string.
            Assert.Equal("MISSING", LocalizationManager.instance.GetLocalizedValue("MISSING"));
            Assert.True(AdsManager.instance.initialized);
            Assert.True(ServicesManager.instance.initialized);
            // This line is printed only because the ENABLE_DEBUG entry with value "1" turned debug
            // logging on.
            ROFLManager.Log("debug line");
            Assert.Contains("debug line", log.ToString());
            Assert.DoesNotContain("Please assign ROFLSettings...", log.ToString());
        }

        [Fact]
        public void WithoutSettingsOrTranslationFileTheGameStartsAndOnlyErrorsAreLogged()
        {
            LoadScene(null, null);
            // The settings error is logged on activation, before any frame has run.
            Assert.Contains("Please assign ROFLSettings...", log.ToString());
            Frames(3);
            // After the frames, the failed read names the missing file, yet lookups still fall
            // back to the key and services still start.
            Assert.Contains("missing.json", log.ToString());
            Assert.Equal("TITLE", LocalizationManager.instance.GetLocalizedValue("TITLE"));
            Assert.True(ServicesManager.instance.initialized);
            ROFLManager.Log("debug line");
            ROFLManager.LogError("error line");
            // With debug off, Log writes nothing while LogError still reaches the error output.
            Assert.DoesNotContain("debug line", log.ToString());
            Assert.Contains("error line", log.ToString());
        }

        [Fact]
        public void SecondManagerIsDestroyedAndTheFirstStays()
        {
            GameObject first = Make("First");
            ROFLManager manager = first.AddComponent<ROFLManager>();
            first.SetActive(true);
            GameObject second = Make("Second");
            second.AddComponent<ROFLManager>();
            // Waking the second manager deactivates its GameObject and leaves instance pointing at
            // the first.
            second.SetActive(true);
            Assert.Same(manager, ROFLManager.instance);
            Assert.False(second.activeSelf);
        }

        [Fact]
        public void PreferencesSurviveARestartAndUnsetKeysAnswerTheDefault()
        {
            PlayerPrefsManager prefs = Make("Prefs").AddComponent<PlayerPrefsManager>();
            // A fresh Guid serves as a key that was never set, so the defaults come back. It also
            // serves as a stored value that no earlier run could have left.
            string name = Guid.NewGuid().ToString();
            prefs.SetInt("coins", 42);
            prefs.SetFloat("volume", 0.5f);
            prefs.SetString("player", name);
            Assert.Equal(42, prefs.GetInt("coins", 0));
            Assert.Equal(7, prefs.GetInt(name, 7));
            Assert.Equal("none", prefs.GetString(name, "none"));

            // A restart: a fresh load of the engine reads the saved file back
            Type restarted = new AssemblyLoadContext("restart", true).LoadFromAssemblyPath(typeof(PlayerPrefs).Assembly.Location).GetType("UnityEngine.PlayerPrefs");
            // The new collectible load context has its own PlayerPrefs statics, so these values
            // can only come from storage. The test never calls a save, so the manager's setters
            // must persist on their own.
            Assert.Equal(42, restarted.GetMethod("GetInt").Invoke(null, new object[] { "coins", 0 }));
            Assert.Equal(0.5f, restarted.GetMethod("GetFloat").Invoke(null, new object[] { "volume", 0f }));
            Assert.Equal(name, restarted.GetMethod("GetString").Invoke(null, new object[] { "player", "" }));
        }

        [Fact]
        public void LocalizedTextTakesTheConfiguredFontAndSize()
        {
            Font title = new Font();
            Font prefabFont = new Font();
            GameObject managers = Make("Managers");
            // Only the title font is set and only Large has a size entry, so the Small content
            // label below exercises both fallbacks.
            managers.AddComponent<LocalizationManager>().config = new LocalizationConfig
            {
                titleFont = title,
                fontConfigs = new List<FontConfig> { new FontConfig { fontSize = LocalizedFont.FontSize.Large, size = 40 } }
            };
            // The managers are activated before the labels, so the manager instance exists when
            // the labels wake.
            managers.SetActive(true);
            Text heading = Label(LocalizedFont.FontType.Title, LocalizedFont.FontSize.Large, prefabFont);
            Text body = Label(LocalizedFont.FontType.Content, LocalizedFont.FontSize.Small, prefabFont);
            // One frame lets each LocalizedFont apply the config.
            Frames(1);
            Assert.Same(title, heading.font);
            Assert.Equal(40, heading.fontSize);
            // No content font and no entry for Small: the prefab's stay
            Assert.Same(prefabFont, body.font);
            Assert.Equal(14, body.fontSize);
        }

        /// <summary>
        /// Text is never added here, so adding LocalizedFont must bring a Text along. The font and
        /// the size 14 set on it stand for the prefab's values.
        /// </summary>
        Text Label(LocalizedFont.FontType type, LocalizedFont.FontSize size, Font font)
        {
            GameObject label = Make("Label");
            LocalizedFont localized = label.AddComponent<LocalizedFont>();
            localized.fontType = type;
            localized.fontSize = size;
            Text text = label.GetComponent<Text>();
            text.font = font;
            text.fontSize = 14;
            label.SetActive(true);
            return text;
        }
    }

    /// <summary>
    /// The test class itself receives the reader's callbacks, so read and failed fill up as
    /// deliveries arrive.
    /// </summary>
    public class FileReaderTests : SceneTest, IFileReadResponse
    {
        /// <summary>
        /// Holds strings and byte arrays together; the asserts split them with OfType.
        /// </summary>
        readonly List<object> read = new List<object>();
        readonly List<string> failed = new List<string>();

        void IFileReadResponse.OnFileRead(string text)
        {
            read.Add(text);
        }

        void IFileReadResponse.OnFileRead(byte[] bytes)
        {
            read.Add(bytes);
        }

        void IFileReadResponse.OnFileReadFailed(string filePath)
        {
            // Only the file name is kept, so the asserts don't depend on the temp folder path.
            failed.Add(Path.GetFileName(filePath));
        }

        [Fact]
        public void QueuedReadsAreDeliveredOneAtATimeAndAMissingFileIsReportedAsFailed()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, "text.txt"), "text");
            File.WriteAllBytes(Path.Combine(folder, "data.bin"), new byte[] { 1, 2 });
            GameObject reader = Make("Reader");
            reader.AddComponent<FileReader>();
            reader.SetActive(true);
            // A file URI goes through the download path, while the two plain folder paths are read
            // from disk.
            FileReader.instance.ReadText(new Uri(folder).AbsoluteUri, "text.txt", this);
            FileReader.instance.ReadBytes(folder, "data.bin", this);
            FileReader.instance.ReadText(folder, "missing.txt", this);

            // The URL read waits for its download, and the others wait for it
            Frames(1);
            Assert.Empty(read);
            // Waits at most 1000 frames. The condition watches for the missing file's log line
            // rather than the failed list.
            Until(() => read.Count == 2 && log.ToString().Contains("Cannot find file"));
            // Three more frames give any callback still queued time to arrive before the exact
            // counts are checked.
            Frames(3);
            Assert.Equal("text", read.OfType<string>().Single());
            Assert.Equal(new byte[] { 1, 2 }, read.OfType<byte[]>().Single());
            Assert.Contains("missing.txt", log.ToString());
            Assert.Equal("missing.txt", failed.Single());
        }

        [Fact]
        public void FailedDownloadAndUnreadableFileAreReportedAndLaterReadsGoOn()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string locked = Path.Combine(folder, "locked.txt");
            File.WriteAllText(locked, "locked");
            File.WriteAllText(Path.Combine(folder, "next.txt"), "next");
            GameObject reader = Make("Reader");
            reader.AddComponent<FileReader>();
            reader.SetActive(true);
            // FileShare.None keeps locked.txt unreadable while the stream is open, so the wait has
            // to stay inside the using block.
            using (new FileStream(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                FileReader.instance.ReadText(new Uri(folder).AbsoluteUri, "gone.txt", this);
                FileReader.instance.ReadText(folder, "locked.txt", this);
                FileReader.instance.ReadText(folder, "next.txt", this);
                // Expects one success and two failures: gone.txt has no file behind its URL, and
                // locked.txt cannot be opened.
                Until(() => read.Count == 1 && failed.Count == 2);
            }
            Assert.Equal("next", read.Single());
            // Sorted because the two failures may arrive in either order.
            Assert.Equal(new[] { "gone.txt", "locked.txt" }, failed.OrderBy(name => name));
        }
    }
}
