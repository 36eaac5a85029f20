// Stand-in for the Unity engine's PlayerPrefs (a plain key=value file), Resources (the game's
// Resources folder beside the program), TextAsset and SceneManager (scene builders registered
// with Engine.RegisterScene).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string path = "playerprefs.txt";

        /// <summary>The file the preferences are kept in; setting it drops what was loaded.</summary>
        public static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                values = null;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (var line in File.ReadAllLines(path))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0)
                            {
                                values[line.Substring(0, eq)] = line.Substring(eq + 1);
                            }
                        }
                    }
                }
                return values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string s;
            int v;
            return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string s;
            float v;
            return Values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string s;
            return Values.TryGetValue(key, out s) ? s : defaultValue;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            // Only Save writes the file. Unity also saves on quit, so values set here without a
            // Save are lost when the process ends.
            var lines = new List<string>();
            foreach (var kv in Values)
            {
                lines.Add(kv.Key + "=" + kv.Value);
            }
            File.WriteAllLines(path, lines);
        }
    }

    public class TextAsset : Object
    {
        readonly string _text;

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text
        {
            get { return _text; }
        }
    }

    public static class Resources
    {
        /// <summary>The folder that Load looks in: Resources/ beside the program.</summary>
        public static string RootFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly string[] audioExtensions = { ".wav", ".mp3", ".ogg" };

        public static Object Load(string path)
        {
            string dir = Path.Combine(RootFolder, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (var file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) != name)
                {
                    continue;
                }
                // Every other file comes back as a TextAsset, images included. Unity gives each
                // asset its own type, such as Texture2D.
                if (Array.IndexOf(audioExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                {
                    return new AudioClip { name = name };
                }
                return new TextAsset(File.ReadAllText(file)) { name = name };
            }
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int activeIndex;

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = activeIndex };
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            // An index with no registered builder still empties the scene at the end of the frame.
            // Unity logs an error and loads nothing.
            Engine.RequestScene(sceneBuildIndex);
        }
    }
}
