/*
 * Adapts the shared WDLocale.LocaleMgr to the ILocale interface. The constructor resolves and
 * loads one TMX translation file per settings key, and writes the manager's global app and file
 * fields along the way. Every other member forwards straight to LocaleMgr, either to its static
 * members or to its Instance, so this object keeps no locale data of its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;

using WDAppPlugin;

namespace WDAppManager
{
    public class LocaleFacade : ILocale, IPropertyBag
    {
        /// <summary>
        /// Each setting key is a TMX file name and its value is the app name the translations are
        /// registered under.
        /// </summary>
        public LocaleFacade(NameValueCollection settings)
        {
            foreach (string k in settings.Keys)
            {
                // Each key has its own try block, so a missing or malformed file is logged and the
                // remaining keys still load.
                try
                {
                    // Lookup order: the common locale folder first, then "Locale" next to the
                    // executable, then "Plugins\Locale".
                    string fileName = Path.Combine(WDLocale.LocaleMgr.CommonLocaleFolder, k);
                    // Path.Combine returns k unchanged when k is rooted, so an absolute path in
                    // the settings is checked as given.
                    if (!File.Exists(fileName))
                    {
                        string dllDir = WDLocale.LocaleMgr.GetExecutableDirectory();
                        // The executable directory may come back as a file URI prefix; "file:\" is
                        // six characters, so Substring(6) strips it.
                        if (dllDir.StartsWith(@"file:\"))
                        {
                            dllDir = dllDir.Substring(6);
                        }

                        // Path.GetFileName drops any folder part of the key for the fallback
                        // folders, so a key of "sub\app.tmx" is looked for as "Locale\app.tmx".
                        fileName = Path.Combine(dllDir, "Locale", Path.GetFileName(k));
                        if (!File.Exists(fileName))
                        {
                            // Used even if this file is also missing; the loader then fails and
                            // the error is logged below.
                            fileName = Path.Combine(dllDir, "Plugins\\Locale", Path.GetFileName(k));
                        }
                    }

                    // NameValueCollection joins repeated values of one key with commas, so a key
                    // added twice with "A" and "B" yields the app name "A,B".
                    String appName = settings[k];
                    // Global state is overwritten per key, so after the loop it reflects the last
                    // file loaded.
                    WDLocale.LocaleMgr.AppName = appName;
                    // These fields are assigned before the load call, so they name this file even
                    // when AddLocaleFromXmlFile then throws.
                    WDLocale.LocaleMgr.LocaleFolder = Path.GetDirectoryName(fileName);
                    WDLocale.LocaleMgr.LocaleFile = Path.GetFileName(fileName);
                    WDLocale.LocaleMgr.AddLocaleFromXmlFile(fileName, appName);
                    Log.Logger.Log("Loaded TMX file: " + fileName, "WDAppManager.LocaleFacade.ctor");

                }
                catch (Exception ex)
                {
                    // The exception is swallowed, so the constructor always completes and callers
                    // get no signal that a file failed to load.
                    Log.Logger.LogError(ex.ToString(), "DALMEVIA App Manager.LocaleFacade.LocaleFacade - AddLocaleFromXmlFile");
                }
            }
        }

        #region ILocale Members

        public string CommonLocaleFolder { get { return WDLocale.LocaleMgr.CommonLocaleFolder; } }

        public string CommonLocaleAppFolder { get { return WDLocale.LocaleMgr.CommonLocaleAppFolder; } }

        public string CommonLocaleAppFilePath { get { return WDLocale.LocaleMgr.CommonLocaleAppFilePath; } }

        public string CommonLocaleAppCultureFolder { get { return WDLocale.LocaleMgr.Instance.CommonLocaleAppCultureFolder; } }

        /// <summary>
        /// The setter goes through SetCulture rather than a plain field write, so reading the
        /// property afterwards reports whatever culture Instance actually holds.
        /// </summary>
        public string CultureName { get { return WDLocale.LocaleMgr.Instance.CultureName; } set { WDLocale.LocaleMgr.Instance.SetCulture(value); } }

        public string CultureFolder { get { return WDLocale.LocaleMgr.Instance.CultureFolder; } }

        public string ThreeLetterCode { get { return WDLocale.LocaleMgr.Instance.ThreeLetterCode; } }

        public string GetCultureName(string name)
        {
            return WDLocale.LocaleMgr.GetCultureName(name);
        }

        public string ConvertThreeLetterWindowsLanguageName(string name)
        {
            return WDLocale.LocaleMgr.ConvertThreeLetterWindowsLanguageName(name);
        }

        public CultureInfo[] GetCultures()
        {
            return WDLocale.LocaleMgr.Instance.GetCultures();
        }

        /// <summary>
        /// Returns the family name string from the manager's font, not a font object.
        /// </summary>
        public string FontFamily { get { return WDLocale.LocaleMgr.Instance.Font.Source; } }

        /// <summary>
        /// The "Default" app name matches the LookupString default, so translations added without
        /// an app name are found by lookups that also omit it.
        /// </summary>
        public bool AddLocaleFromXmlString(string tmxXml, string appName = "Default")
        {
            return WDLocale.LocaleMgr.AddLocaleFromXmlString(tmxXml, appName);
        }

        public bool AddLocaleFromXmlFile(string tmxXml, string appName = "Default")
        {
            return WDLocale.LocaleMgr.AddLocaleFromXmlFile(tmxXml, appName);
        }

        public int UserGeoID { get { return WDLocale.LocaleMgr.GetUserGeoID(); } }

        public string FriendlyCountryName { get { return WDLocale.LocaleMgr.GetFriendlyCountryName(); } }

        /// <summary>
        /// Reads a flag on the shared Instance, so its value is not tied to lookups made through
        /// this facade alone.
        /// </summary>
        public bool IsLastKeyFound { get { return WDLocale.LocaleMgr.Instance.IsLastKeyFound; } }

        public string LookupString(string tuid, string appName = "Default")
        {
            return WDLocale.LocaleMgr.Instance.LookupString(tuid, appName);
        }

        /// <summary>
        /// The explicit locale overload lets a caller query another culture without changing
        /// CultureName.
        /// </summary>
        public string LookupString(string tuid, string locale, string appName = "Default")
        {
            return WDLocale.LocaleMgr.Instance.LookupString(tuid, locale, appName);
        }

        #endregion ILocale Members

        public Dictionary<string, string> PropertyBag { get; protected set; }
    }
}
