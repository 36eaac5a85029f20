// Stand-in for the Honeti I18N localisation plug-in: the texts of the language file
// Resources/i18n/lang.txt (one "key=text" a line), looked up by "^key".
using System.Collections.Generic;
using UnityEngine;

namespace Honeti
{
    public class I18N
    {
        static I18N _instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        static I18N()
        {
            // Read again after a reset, so a test may point Resources at another folder.
            Engine.OnReset += () => _instance = null;
        }

        public static I18N instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new I18N();
                }
                return _instance;
            }
        }

        I18N()
        {
            var file = Resources.Load("i18n/lang") as TextAsset;
            if (file == null)
            {
                return;
            }
            foreach (var line in file.text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
                }
            }
        }

        /// <summary>The text of "^key" (or "key"); an unknown key comes back as it was given.</summary>
        public string getValue(string key)
        {
            string text;
            string name = key.StartsWith("^") ? key.Substring(1) : key;
            return texts.TryGetValue(name, out text) ? text : key;
        }
    }
}
