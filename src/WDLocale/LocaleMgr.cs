using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace WDLocale
{
    /// <summary>
    /// Keeps string tables read from TMX (Translation Memory eXchange) files, each under its own
    /// key.
    /// </summary>
    public class LocaleMgr
    {
        #region Constructor
        protected LocaleMgr()
        {
            Locales = new Dictionary<string, Dictionary<string, string>>();
        }
        #endregion

        #region Public Members
        public static LocaleMgr Instance { get; } = new LocaleMgr();

        /// <summary>
        /// Reads fileName from beside this assembly and keeps under key each tuid's text in the
        /// current UI language, else in the source language that the header names. name is the
        /// table's display name.
        /// </summary>
        public static void LoadLocale(string key, string name, string fileName)
        {
            string folder = Path.GetDirectoryName(typeof(LocaleMgr).Assembly.Location);
            XElement tmx = XDocument.Load(Path.Combine(folder, fileName)).Root;
            string sourceLanguage = (string) tmx.Element("header")?.Attribute("srclang");
            CultureInfo uiCulture = CultureInfo.CurrentUICulture;
            Dictionary<string, string> strings = new Dictionary<string, string>();

            foreach (XElement tu in tmx.Element("body").Elements("tu"))
            {
                string text = null;

                foreach (XElement tuv in tu.Elements("tuv"))
                {
                    string language = (string) tuv.Attribute(XNamespace.Xml + "lang");

                    // The UI language may be given in full (de-DE) or by its language alone (de).
                    if (IsLanguage(language, uiCulture.Name) || IsLanguage(language, uiCulture.TwoLetterISOLanguageName))
                    {
                        text = tuv.Element("seg")?.Value;
                        break;
                    }
                    if (IsLanguage(language, sourceLanguage))
                    {
                        text = tuv.Element("seg")?.Value;
                    }
                }

                if (text != null)
                {
                    strings[(string) tu.Attribute("tuid")] = text;
                }
            }

            Instance.Locales[key] = strings;
        }

        /// <summary>
        /// Returns null when either the key or the tuid is unknown.
        /// </summary>
        public string LookupString(string tuid, string key)
        {
            string text = null;

            if (Locales.TryGetValue(key, out Dictionary<string, string> strings))
            {
                strings.TryGetValue(tuid, out text);
            }

            return text;
        }
        #endregion

        #region Helper methods
        protected static bool IsLanguage(string language, string name)
        {
            return String.Equals(language, name, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        protected Dictionary<string, Dictionary<string, string>> Locales { get; set; }
    }
}
