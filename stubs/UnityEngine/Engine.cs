// Plain stand-in for the Unity engine: only the types and members that the project's scripts call,
// written from their callers. It runs a scene's lifecycle, frames and coroutines in this process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Destroys at once: OnDisable, then OnDestroy, and the object gets no more frames
        public static void Destroy(Object obj)
        {
            // Unity holds destruction until the current frame's updates end and also accepts a
            // component or an asset; here the object goes at once, and anything but a GameObject
            // fails this cast.
            GameObject gameObject = (GameObject)obj;
            if (GameObject.scene.Remove(gameObject))
            {
                gameObject.SetActive(false);
                foreach (Component component in gameObject.components.ToArray())
                {
                    component.Send("OnDestroy");
                }
            }
        }

        // There is one scene here, so nothing is unloaded
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Unity's ToString adds the type in parentheses after the name; this stub answers the bare
        /// name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null)
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (active)
            {
                Enable(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        // As a scene loads: Awake once, when the object is first active, then OnEnable
        void Enable(Component component)
        {
            if (!component.awake)
            {
                component.awake = true;
                component.Send("Awake");
            }
            if (active)
            {
                component.Send("OnEnable");
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            foreach (Component component in components.ToArray())
            {
                // A message that destroys or deactivates the object ends the round
                if (active != value)
                {
                    break;
                }
                if (value)
                {
                    Enable(component);
                }
                else
                {
                    component.Send("OnDisable");
                }
            }
        }
    }

    public class Component : Object
    {
        internal bool awake;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // Calls a message method, private or protected, found by name
        internal object Send(string message)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
            return null;
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs to the first yield now; the rest runs in later frames
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine, frame = PlayerLoop.frame };
            if (routine.MoveNext())
            {
                PlayerLoop.coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
    }

    // The engine's frame: one call runs pending Starts, then Update, then the coroutines
    public static class PlayerLoop
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;

        public static void RunFrame()
        {
            frame++;
            List<Component> live = new List<Component>();
            foreach (GameObject gameObject in GameObject.scene.ToArray())
            {
                if (gameObject.activeSelf)
                {
                    live.AddRange(gameObject.components);
                }
            }
            foreach (Component component in live)
            {
                if (!component.started && component.gameObject.activeSelf)
                {
                    component.started = true;
                    IEnumerator routine = component.Send("Start") as IEnumerator;
                    if (routine != null)
                    {
                        ((MonoBehaviour)component).StartCoroutine(routine);
                    }
                }
            }
            foreach (Component component in live)
            {
                if (component.gameObject.activeSelf)
                {
                    component.Send("Update");
                }
            }
            // A coroutine ends with its object, and one started this frame goes on next frame
            coroutines.RemoveAll(coroutine => !coroutine.owner.gameObject.activeSelf);
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // Only a CustomYieldInstruction holds a coroutine back here. Any other yielded
                // value, such as a nested IEnumerator, a Coroutine or a WaitForEndOfFrame, lets it
                // resume next frame, whereas Unity waits for nested routines to finish and resumes
                // after WaitForEndOfFrame at the end of the same frame.
                CustomYieldInstruction wait = coroutine.routine.Current as CustomYieldInstruction;
                if (coroutine.frame == frame || (wait != null && wait.keepWaiting))
                {
                    continue;
                }
                coroutine.frame = frame;
                if (!coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    // Reads a file:// URL from disk, or an http(s) URL through HttpClient, while frames go on
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            Uri uri = new Uri(url);
            download = uri.IsFile ? Task.Run(() => File.ReadAllBytes(uri.LocalPath)) : client.GetByteArrayAsync(uri);
        }

        public override bool keepWaiting
        {
            get { return !download.IsCompleted; }
        }

        // A failed download answers no bytes
        public byte[] bytes
        {
            get { return download.IsCompletedSuccessfully ? download.Result : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // Null unless the download failed
        public string error
        {
            get { return download.IsFaulted ? download.Exception.InnerException.Message : null; }
        }

        // The download holds nothing native, so there is nothing more to release
        public void Dispose()
        {
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity runs the new instance's Awake and OnEnable as it is created; this stub only calls
        /// the constructor.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }
    }

    // Kept in memory; Save writes all to a file beside the program, and the first use after a
    // restart reads it back
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Store store;

        static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), JsonUtility.options) : new Store();
                }
                return store;
            }
        }

        static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
        {
            T value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(Data.ints, key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Data.floats[key] = value;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(Data.floats, key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(Data.strings, key, defaultValue);
        }

        /// <summary>
        /// Unity also writes PlayerPrefs to disk when the application quits; here, values not saved
        /// through this call are lost when the process ends.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(path, JsonSerializer.Serialize(Data, JsonUtility.options));
        }
    }

    public static class Application
    {
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }
    }

    // Handed on to System.Text.Json; the data classes use public fields
    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    // AddComponent adds the required component first
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    // Keeps the triggers set, for a caller to see
    public class Animator : Component
    {
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            // Triggers pile up and are never cleared here, whereas a Unity Animator resets a
            // trigger once a transition consumes it.
            triggers.Add(name);
        }
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // Keeps what it played and at what volume
    public class AudioSource : Component
    {
        public readonly List<KeyValuePair<AudioClip, float>> played = new List<KeyValuePair<AudioClip, float>>();

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            played.Add(new KeyValuePair<AudioClip, float>(clip, volumeScale));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Font font;
        public int fontSize;
    }
}
