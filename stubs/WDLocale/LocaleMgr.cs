// Stand-in for the maker's WDLocale library: strings read from TMX files
// (<tu tuid="..."><tuv xml:lang="..."><seg>text</seg></tuv></tu>), kept per app name and language.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace WDLocale
{
    public class LocaleMgr
    {
        private static readonly LocaleMgr instance = new LocaleMgr();

        /// <summary>
        /// app name -> string ID -> language -> text
        /// </summary>
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, Dictionary<string, string>>> strings =
            new ConcurrentDictionary<string, ConcurrentDictionary<string, Dictionary<string, string>>>(StringComparer.OrdinalIgnoreCase);

        private LocaleMgr()
        {
            this.CultureName = CultureInfo.CurrentUICulture.Name;
        }

        public static LocaleMgr Instance { get { return instance; } }

        /// <summary>
        /// The app name that lookups and loads use when they are given none.
        /// </summary>
        public static string AppName { get; set; }

        /// <summary>
        /// The shared folder that holds the locale files of every app, one folder per app.
        /// </summary>
        public static string CommonLocaleFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ObsaVio", "Locale"); }
        }

        public string CultureName { get; private set; }

        /// <summary>
        /// The folder of the running program.
        /// </summary>
        public static string GetExecutableDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// The languages the loaded strings are in.
        /// </summary>
        public CultureInfo[] GetCultures()
        {
            return this.strings.Values.SelectMany(app => app.Values).SelectMany(texts => texts.Keys).Distinct(StringComparer.OrdinalIgnoreCase)
                .Select(CultureInfo.GetCultureInfo).ToArray();
        }

        public bool IsLastKeyFound { get; private set; }

        public static bool AddLocaleFromXmlString(string tmxXml, string appName = null)
        {
            return instance.Add(XDocument.Parse(tmxXml), appName);
        }

        public static bool AddLocaleFromXmlFile(string fileName, string appName = null)
        {
            return instance.Add(XDocument.Load(fileName), appName);
        }

        /// <summary>
        /// Loads CommonLocaleFolder/folder/file under the app name when that file exists.
        /// </summary>
        public static bool LoadLocale(string appName, string folder, string file)
        {
            string fileName = Path.Combine(CommonLocaleFolder, folder, file);
            return File.Exists(fileName) && AddLocaleFromXmlFile(fileName, appName);
        }

        /// <summary>
        /// Gives the text in the current culture, else in its language, else in the first language
        /// the file holds; a missing string ID gives the ID itself and clears IsLastKeyFound.
        /// </summary>
        public string LookupString(string tuid, string appName = null)
        {
            ConcurrentDictionary<string, Dictionary<string, string>> app;
            Dictionary<string, string> texts = null;
            bool found = tuid != null && this.strings.TryGetValue(appName ?? AppName ?? string.Empty, out app) && app.TryGetValue(tuid, out texts);
            this.IsLastKeyFound = found;
            if (!found)
            {
                return tuid;
            }

            string language = CultureInfo.GetCultureInfo(this.CultureName).TwoLetterISOLanguageName;
            string text;
            return texts.TryGetValue(this.CultureName, out text) ? text
                : texts.Where(x => x.Key.StartsWith(language, StringComparison.OrdinalIgnoreCase)).Select(x => x.Value).FirstOrDefault() ?? texts.Values.First();
        }

        private bool Add(XDocument tmx, string appName)
        {
            var app = this.strings.GetOrAdd(appName ?? AppName ?? string.Empty, x => new ConcurrentDictionary<string, Dictionary<string, string>>());
            foreach (XElement tu in tmx.Descendants("tu"))
            {
                var texts = app.GetOrAdd((string)tu.Attribute("tuid"), x => new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
                lock (texts)
                {
                    foreach (XElement tuv in tu.Elements("tuv"))
                    {
                        texts[(string)tuv.Attribute(XNamespace.Xml + "lang")] = (string)tuv.Element("seg");
                    }
                }
            }
            return true;
        }
    }
}
