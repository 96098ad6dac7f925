/*
 * Adapts WDLog.Logger to ILog: the constructor adjusts the log file name and creates the logger,
 * and each logging method forwards to it. Debug messages are written only when the LogDebug
 * setting reads true, checked on every call, and go out through the plain Log method.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

using WDAppPlugin;

namespace WDAppManager
{
    public class LoggerFacade : ILog, IPropertyBag
    {
        public LoggerFacade(NameValueCollection settings)
        {
            // The settings collection passed in is modified in place.
            if (settings["LogFileName"] != null)
            {
                var fileName = Path.GetFileNameWithoutExtension(settings["LogFileName"]);
                var fileExt = Path.GetExtension(settings["LogFileName"]);
                // A later instance writes to its own file: "X.log" becomes "X2.log" when
                // App.IsFirstInstance is false.
                settings["LogFileName"] = fileName + (App.IsFirstInstance ? fileExt : "2" + fileExt);
            }

            _logger = new WDLog.Logger(settings);
        }

        private WDLog.Logger _logger;

        #region ILog Members
        public void Flush() { _logger.FlushLog(); }

        public void Log(string message, string location = "", Exception exception = null, int stackFrameLevel = 0) { _logger.Log(message, location, exception, stackFrameLevel); }

        public void LogWarning(string message, string location = "", Exception exception = null, int stackFrameLevel = 0) { _logger.LogWarning(message, location, exception, stackFrameLevel); }

        public void LogError(string message, string location = "", Exception exception = null, int stackFrameLevel = 0) { _logger.LogError(message, location, exception, stackFrameLevel); }

        public void LogDebug(string message, string location = "", Exception exception = null, int stackFrameLevel = 0)
        {
            // Case-insensitive, so "true" or "TRUE" enables it; a missing setting yields "" and
            // disables it.
            if (string.Compare(AppSettings.GetAppSetting("LogDebug"), Boolean.TrueString, true) == 0)
            {
                _logger.Log(message, location, exception, stackFrameLevel);
            }
        }

        /// <summary>
        /// The constructor never assigns this, so it starts null.
        /// </summary>
        public Dictionary<string, string> PropertyBag { get; protected set; }
        #endregion
    }
}
