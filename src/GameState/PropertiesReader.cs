/*
 * Parses key=value text once in the constructor, then answers typed lookups that fall back to a
 * caller default.
 */
using System.Collections.Generic;

namespace GameState
{
    // Reads key=value lines; lines starting with '#' are comments.
    public class PropertiesReader
    {
        Dictionary<string, string> mValues = new Dictionary<string, string>();

        public PropertiesReader(string text)
        {
            // Splitting on '\n' and trimming both sides also handles CRLF text, because the
            // trailing '\r' is trimmed away.
            foreach (string line in text.Split('\n'))
            {
                int i = line.IndexOf('=');
                // Lines without '=' or starting with it are skipped, and a later duplicate key
                // wins. '#' counts only as the first character, so an indented '#' line is read as
                // a pair.
                if (i > 0 && !line.StartsWith("#"))
                    mValues[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
        }

        public string GetString(string key, string defaultValue)
        {
            string value;
            return mValues.TryGetValue(key, out value) ? value : defaultValue;
        }

        public bool GetBool(string key, bool defaultValue)
        {
            bool value;
            // A missing key, or text that does not parse (such as "yes" for a bool or "1.5" for an
            // int), gives the default.
            return bool.TryParse(GetString(key, null), out value) ? value : defaultValue;
        }

        public int GetInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
        }
    }
}
