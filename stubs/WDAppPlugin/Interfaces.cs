// Stand-in for the maker's app plugin library (WDAppPlugin): the contracts between the app manager
// and its plugins.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WDAppPlugin
{
    public interface IPropertyBag
    {
        Dictionary<string, string> PropertyBag { get; }
    }

    public interface IAppPlugin
    {
        void Start();
        void Stop();
    }

    public interface ILog
    {
        void Log(string message, string location = "", Exception exception = null, int stackFrameLevel = 0);
        void LogError(string message, string location = "", Exception exception = null, int stackFrameLevel = 0);
    }

    public interface ILocale
    {
        string LookupString(string tuid, string appName);
        bool IsLastKeyFound { get; }
        CultureInfo[] GetCultures();
    }

    public interface IUpdate
    {
        bool IsUpdateAvailable(string softwareID, string version, out string newVersion);
        void PresentUpdateDialog(string title, string softwareID, string version);
    }
}
