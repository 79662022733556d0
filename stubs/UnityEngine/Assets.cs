// Engine stand-in (not Unity): loading resources, the web request and the Android bridge.
// Text assets come from the game's Resources folder; sprites and audio clips are blank
// placeholders named after their path (there is no art here); a GameObject comes from the host's
// prefab table. WWW makes a real HTTP GET; AndroidJavaClass calls the stand-in that the host
// registered for that Java class name.
using System;
using System.IO;
using System.Net.Http;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class Resources
    {
        public static Object Load(string path) { return (Object)Runtime.LoadPrefab(path) ?? LoadText(path); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset)) return LoadText(path);
            if (systemTypeInstance == typeof(Sprite)) return new Sprite { name = path };
            if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = path };
            if (systemTypeInstance == typeof(GameObject)) return Runtime.LoadPrefab(path);
            return null;
        }

        private static TextAsset LoadText(string path)
        {
            string full = Path.Combine(Runtime.ResourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                return new TextAsset { name = path, text = File.ReadAllText(file) };
            return null;
        }
    }

    /// <summary>A GET that is done by the time the coroutine that yields it goes on.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            try
            {
                HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = ((int)response.StatusCode) + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                text = string.Empty;
                error = e.Message;
            }
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : IDisposable
    {
        private readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        private object Call(string methodName, object[] args)
        {
            if (!Runtime.JavaClasses.TryGetValue(className, out Func<string, object[], object> target))
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            return target(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args); }
        public void Dispose() { }
    }
}
