// Replaces SettingDictionary of the camera maker's
// Thorlabs.TELDEVIA.Settings library: named settings (text, true/false, numbers, enums by name)
// kept in a JSON file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.Settings
{
    public class SettingDictionary : ISettingDictionary
    {
        private readonly Dictionary<string, ISetting> settings = new Dictionary<string, ISetting>();
        private readonly string filePath;

        public SettingDictionary(string filePath = null)
        {
            this.filePath = filePath;
        }

        /// <summary>Reads a JSON object of settings; a missing file gives an empty dictionary.</summary>
        public static SettingDictionary FromFile(string filePath)
        {
            var dictionary = new SettingDictionary(filePath);
            if (File.Exists(filePath))
            {
                new JsonReader(File.ReadAllText(filePath)).ReadObject(dictionary.settings);
            }
            return dictionary;
        }

        public bool ContainsKey(string key) => settings.ContainsKey(key);

        public string GetAsString(string key, string defaultValue) =>
            settings.TryGetValue(key, out var s) ? Convert.ToString(s.Value, CultureInfo.InvariantCulture) : defaultValue;

        public bool GetAsBool(string key, bool defaultValue) =>
            settings.TryGetValue(key, out var s) && s.Value is bool b ? b : defaultValue;

        public decimal GetAsDecimal(string key, decimal defaultValue) =>
            settings.TryGetValue(key, out var s) && s.Value is decimal d ? d : defaultValue;

        public T GetAsEnum<T>(string key, T defaultValue) where T : struct =>
            settings.TryGetValue(key, out var s) && Enum.TryParse(Convert.ToString(s.Value, CultureInfo.InvariantCulture), out T value) ? value : defaultValue;

        public void SetAsString(string key, string value) => settings[key] = new Setting(value);

        public void SetAsBool(string key, bool value) => settings[key] = new Setting(value);

        public void SetAsDecimal(string key, decimal value) => settings[key] = new Setting(value);

        public void SetAsEnum<T>(string key, T value) where T : struct => settings[key] = new Setting(value.ToString());

        public string ToJSONString()
        {
            var json = new StringBuilder("{\n");
            int i = 0;
            foreach (var pair in settings)
            {
                json.Append("  ").Append(Quote(pair.Key)).Append(": ");
                object value = pair.Value.Value;
                json.Append(value is bool b ? (b ? "true" : "false") : value is decimal d ? d.ToString(CultureInfo.InvariantCulture) : Quote((string)value));
                json.Append(++i < settings.Count ? ",\n" : "\n");
            }
            return json.Append("}").ToString();
        }

        public void Save() => File.WriteAllText(filePath, ToJSONString());

        public IEnumerator<KeyValuePair<string, ISetting>> GetEnumerator() => settings.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private static string Quote(string text)
        {
            var quoted = new StringBuilder("\"");
            foreach (char c in text)
            {
                quoted.Append(c == '"' ? "\\\"" : c == '\\' ? "\\\\" : c < ' ' ? "\\u" + ((int)c).ToString("x4") : c.ToString());
            }
            return quoted.Append('"').ToString();
        }

        private class Setting : ISetting
        {
            public Setting(object value)
            {
                Value = value;
            }

            public object Value { get; }
        }

        /// <summary>Reads one flat JSON object whose values are strings, numbers, true, false or null.</summary>
        private class JsonReader
        {
            private readonly string text;
            private int position;

            public JsonReader(string text)
            {
                this.text = text;
            }

            public void ReadObject(Dictionary<string, ISetting> settings)
            {
                Expect('{');
                while (Peek() != '}')
                {
                    string key = ReadString();
                    Expect(':');
                    object value = ReadValue();
                    if (value != null)
                    {
                        settings[key] = new Setting(value);
                    }
                    if (Peek() == ',')
                    {
                        ++position;
                    }
                }
            }

            private object ReadValue()
            {
                char c = Peek();
                if (c == '"')
                {
                    return ReadString();
                }
                int start = position;
                while (position < text.Length && ",}] \t\r\n".IndexOf(text[position]) < 0)
                {
                    ++position;
                }
                string word = text.Substring(start, position - start);
                return word == "true" ? true : word == "false" ? false : word == "null" ? null
                    : (object)decimal.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            private string ReadString()
            {
                Expect('"');
                var result = new StringBuilder();
                while (text[position] != '"')
                {
                    char c = text[position++];
                    if (c == '\\')
                    {
                        c = text[position++];
                        if (c == 'u')
                        {
                            c = (char)Convert.ToInt32(text.Substring(position, 4), 16);
                            position += 4;
                        }
                        else
                        {
                            c = c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c == 'b' ? '\b' : c == 'f' ? '\f' : c;
                        }
                    }
                    result.Append(c);
                }
                ++position;
                return result.ToString();
            }

            private char Peek()
            {
                while (char.IsWhiteSpace(text[position]))
                {
                    ++position;
                }
                return text[position];
            }

            private void Expect(char c)
            {
                if (Peek() != c)
                {
                    throw new FormatException("JSON: expected '" + c + "' at " + position);
                }
                ++position;
            }
        }
    }
}
