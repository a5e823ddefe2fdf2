// Stand-in for Mgl's I18n: looks a key up in Resources/Locales/<locale>.json (a flat key -> string object) where that file exists, else keeps the key, then formats with the arguments.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Mgl
{
    public class I18n
    {
        const string DefaultLocale = "en";
        static readonly I18n instance = new I18n();
        static string currentLocale = DefaultLocale;
        static Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

        static I18n()
        {
            Engine.OnReset += () =>
            {
                currentLocale = DefaultLocale;
                tables = new Dictionary<string, Dictionary<string, string>>();
            };
        }

        I18n() { }

        public static I18n Instance => instance;

        public static string CurrentLocale => currentLocale;

        public static void SetLocale(string newLocale = null)
        {
            currentLocale = string.IsNullOrEmpty(newLocale) ? DefaultLocale : newLocale;
        }

        /// <summary>The translation of key in the current locale (the key itself if none), formatted with args.</summary>
        public string __(string key, params object[] args)
        {
            if (key == null) return null;
            string text;
            if (!Table(currentLocale).TryGetValue(key, out text) || text == null) text = key;
            if (args == null || args.Length == 0) return text;
            try
            {
                return string.Format(text, args);
            }
            catch (FormatException)
            {
                return text;
            }
        }

        static Dictionary<string, string> Table(string locale)
        {
            Dictionary<string, string> table;
            if (tables.TryGetValue(locale, out table)) return table;
            table = new Dictionary<string, string>();
            var asset = Resources.Load<TextAsset>("Locales/" + locale);
            if (asset != null && !string.IsNullOrWhiteSpace(asset.text))
            {
                foreach (var pair in JObject.Parse(asset.text))
                    if (pair.Value != null && pair.Value.Type != JTokenType.Null)
                        table[pair.Key] = pair.Value.Type == JTokenType.String ? (string)pair.Value : pair.Value.ToString();
            }
            tables[locale] = table;
            return table;
        }
    }
}
