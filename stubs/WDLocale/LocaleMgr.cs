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

        /// <summary>
        /// The folder and file of the app's own locale file.
        /// </summary>
        public static string LocaleFolder { get; set; }

        public static string LocaleFile { get; set; }

        public static string CommonLocaleAppFolder
        {
            get { return Path.Combine(CommonLocaleFolder, AppName ?? string.Empty); }
        }

        public static string CommonLocaleAppFilePath
        {
            get { return Path.Combine(CommonLocaleAppFolder, LocaleFile ?? string.Empty); }
        }

        public string CultureName { get; private set; }

        /// <summary>
        /// Per-culture files sit in folders named after the culture.
        /// </summary>
        public string CultureFolder
        {
            get { return this.CultureName; }
        }

        public string CommonLocaleAppCultureFolder
        {
            get { return Path.Combine(CommonLocaleAppFolder, this.CultureFolder); }
        }

        /// <summary>
        /// The folder the app's locale file came from, else "Locale" beside the program.
        /// </summary>
        public string LocaleDir
        {
            get { return LocaleFolder ?? Path.Combine(GetExecutableDirectory(), "Locale"); }
        }

        public string ThreeLetterCode
        {
            get { return CultureInfo.GetCultureInfo(this.CultureName).ThreeLetterWindowsLanguageName; }
        }

        /// <summary>
        /// The system's font for messages, in which the texts are shown.
        /// </summary>
        public LocaleFont Font
        {
            get { return new LocaleFont(System.Drawing.SystemFonts.MessageBoxFont.FontFamily.Name); }
        }

        public void SetCulture(string name)
        {
            this.CultureName = CultureInfo.GetCultureInfo(name).Name;
        }

        public static string GetCultureName(string name)
        {
            return CultureInfo.GetCultureInfo(name).DisplayName;
        }

        /// <summary>
        /// The culture name of a three-letter Windows language name, e.g. "ENU" gives "en-US".
        /// </summary>
        public static string ConvertThreeLetterWindowsLanguageName(string name)
        {
            return CultureInfo.GetCultures(CultureTypes.SpecificCultures).Where(x => string.Equals(x.ThreeLetterWindowsLanguageName, name, StringComparison.OrdinalIgnoreCase))
                .Select(x => x.Name).FirstOrDefault();
        }

        public static int GetUserGeoID()
        {
            return RegionInfo.CurrentRegion.GeoId;
        }

        public static string GetFriendlyCountryName()
        {
            return RegionInfo.CurrentRegion.DisplayName;
        }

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
            return this.LookupString(tuid, this.CultureName, appName);
        }

        /// <summary>
        /// As LookupString(tuid, appName), in the given culture.
        /// </summary>
        public string LookupString(string tuid, string locale, string appName)
        {
            ConcurrentDictionary<string, Dictionary<string, string>> app;
            Dictionary<string, string> texts = null;
            bool found = tuid != null && this.strings.TryGetValue(appName ?? AppName ?? string.Empty, out app) && app.TryGetValue(tuid, out texts);
            this.IsLastKeyFound = found;
            if (!found)
            {
                return tuid;
            }

            string language = CultureInfo.GetCultureInfo(locale).TwoLetterISOLanguageName;
            string text;
            return texts.TryGetValue(locale, out text) ? text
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

    public class LocaleFont
    {
        public LocaleFont(string source)
        {
            this.Source = source;
        }

        public string Source { get; private set; }
    }
}
