/*
 * Lazily builds a single LoggerFacade on first access to Logger, passing the application name, log
 * type, file name and maximum size drawn from the app settings.
 */
using System;
using System.Collections.Specialized;
using System.IO;

namespace WDAppManager
{
    class Log
    {
        public static LoggerFacade Logger
        {
            get
            {
                if (_Logger == null)
                {
                    NameValueCollection appSettings = new NameValueCollection();

                    var appName = AppSettings.GetAppSetting("AppName");

                    // The user name becomes an extra path segment, e.g. AppName "X" and user "U"
                    // give X\U, while the file name below stays X.log.
                    appSettings.Add("AppName", Path.Combine(appName, System.Environment.UserName));
                    appSettings.Add("LogType", AppSettings.GetAppSetting("LogType"));
                    appSettings.Add("LogFileName", appName + ".log");
                    appSettings.Add("LogFileMaxSize", AppSettings.GetAppSetting("LogFileMaxSize"));

                    _Logger = new LoggerFacade(appSettings);
                }

                return _Logger;
            }
        }
        private static LoggerFacade _Logger;
    }
}
