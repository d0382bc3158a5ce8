// Stand-in for the Unity engine (no Unity here): time, the application, logging, the device,
// the keyboard (none: input is the typed commands), saved preferences and inspector attributes.
// Left out: everything not called; no editor, so the attributes only mark fields.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal const double maximumDeltaTime = 1.0 / 3;
        static double scaledTime;
        static double delta;

        public static float timeScale = 1f;

        public static float time { get { return (float)scaledTime; } }
        public static double timeAsDouble { get { return scaledTime; } }
        public static float deltaTime { get { return (float)delta; } }
        public static double realtimeSinceStartupAsDouble { get { return Engine.clock.Elapsed.TotalSeconds; } }
        public static int frameCount { get; private set; }

        internal static void Advance(double realDelta)
        {
            frameCount++;
            delta = realDelta * timeScale;
            scaledTime += delta;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Here version is a settable field fixed at "1.0"; in Unity it is read-only and comes from
        /// the project's player settings.
        /// </summary>
        public static string version = "1.0";
        public static bool runInBackground;
        public static bool isPlaying { get; internal set; } = true;

        public static void OpenURL(string url)
        {
            // This stub only prints the URL; Unity opens it in the system's default browser.
            Engine.WriteLine("open " + url);
        }

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            // This stub writes an ordinary line with an "Error: " prefix; Unity logs the message
            // itself at error severity.
            Write("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }

        static void Write(string line)
        {
            Engine.WriteLine(line);
        }
    }

    public static class SystemInfo
    {
        static string id;

        // The machine's own id (stable across runs), else one made from its name.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    foreach (string file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
                    {
                        if (id == null && File.Exists(file))
                        {
                            id = File.ReadAllText(file).Trim();
                        }
                    }
                    if (string.IsNullOrEmpty(id))
                    {
                        byte[] hash = System.Security.Cryptography.SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                        id = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                    }
                }
                return id;
            }
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        // No keyboard: the player types commands instead (see Engine).
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }

    // Saved in a small text file, one `key<TAB>value` a line (int values tagged "i:", strings
    // "s:"); the path is ~/.config/unity-standin/playerprefs.txt or env UNITY_PLAYERPREFS.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = System.IO.Path.Combine(home, ".config", "unity-standin", "playerprefs.txt");
                }
                return path;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = new Dictionary<string, string>();
                    loadedFrom = path;
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                            }
                        }
                    }
                }
                return values;
            }
        }

        internal static void Forget()
        {
            values = null;
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            // Each set here, as in SetInt, writes the whole file at once through Save; Unity keeps
            // changes in memory until Save is called or the application quits.
            Values[key] = "s:" + value;
            Save();
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && v.StartsWith("i:") && int.TryParse(v.Substring(2), out i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = "i:" + value;
            Save();
        }

        public static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in Values)
            {
                sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
    }
}
