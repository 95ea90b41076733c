// Replacement for the I18NPortable package, which the registry does not serve: the members the
// project calls, with the package's behaviour. Locale files are embedded resources named
// "*.Locales.<locale>.txt" holding "key = value" lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace I18NPortable
{
    public class I18N
    {
        public static I18N Current { get; } = new I18N();

        readonly Dictionary<string, Dictionary<string, string>> locales = new Dictionary<string, Dictionary<string, string>>();
        Dictionary<string, string> translations = new Dictionary<string, string>();
        string notFoundSymbol = "?";
        string fallbackLocale;
        string locale;

        public I18N SetNotFoundSymbol(string symbol)
        {
            notFoundSymbol = symbol;
            return this;
        }

        public I18N SetFallbackLocale(string locale)
        {
            fallbackLocale = locale;
            return this;
        }

        /// <summary>
        /// Loads every locale file embedded in the assembly and selects the device's language.
        /// </summary>
        public I18N Init(Assembly assembly)
        {
            locales.Clear();
            foreach (var name in assembly.GetManifestResourceNames().Where(n => n.Contains(".Locales.") && n.EndsWith(".txt")))
            {
                var parts = name.Split('.');
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                    locales[parts[parts.Length - 2]] = Parse(reader.ReadToEnd());
            }
            Locale = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return this;
        }

        static Dictionary<string, string> Parse(string text)
        {
            var result = new Dictionary<string, string>();
            foreach (var line in text.Split('\n'))
            {
                var separator = line.IndexOf('=');
                if (line.TrimStart().StartsWith("#") || separator < 0)
                    continue;
                result[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
            }
            return result;
        }

        /// <summary>
        /// A locale without a file selects the fallback locale.
        /// </summary>
        public string Locale
        {
            get { return locale; }
            set
            {
                locale = locales.ContainsKey(value) ? value : fallbackLocale;
                translations = locale != null && locales.ContainsKey(locale) ? locales[locale] : new Dictionary<string, string>();
            }
        }

        public string Translate(string key)
        {
            return key != null && translations.TryGetValue(key, out var value) ? value : notFoundSymbol + key + notFoundSymbol;
        }
    }

    public static class Extensions
    {
        public static string Translate(this string key)
        {
            return I18N.Current.Translate(key);
        }
    }
}
