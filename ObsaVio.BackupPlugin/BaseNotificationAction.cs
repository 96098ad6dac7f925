/*
 * Notification action whose DoAction starts the settings program found in an App subfolder beside
 * this assembly, passing Args on its command line. Failures are logged with the class and method
 * name instead of being thrown. Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using WDLog;
using WDNotify.Functions;

namespace ObsaVio.BackupPlugin
{
	public class BaseNotificationAction : IWDNotificationAction, WDAppPlugin.IPropertyBag, IDisposable
	{
		public string Type { get; set; }

		public string ID { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public string Args { get; set; }

		public virtual void DoAction()
		{
			try
			{
				Assembly assem = Assembly.GetExecutingAssembly();
				string path = Path.Combine(Path.GetDirectoryName(assem.Location), @"App\");

				ProcessStartInfo startInfo = new ProcessStartInfo("ZaldeLixSettings.exe", Args);

				// With shell execute on, WorkingDirectory is where the bare executable name is
				// looked up.
				startInfo.UseShellExecute = true;
				startInfo.WorkingDirectory = path;
				Process process = new Process();
				process.StartInfo = startInfo;
				process.Start();
				process.Dispose();
			}
			catch (Exception ex)
			{
				string function = GetType().Name + ": " + MethodInfo.GetCurrentMethod();
				WDLog.Logger.LogError(ex.Message, function, ex, 0);
			}
		}

		#region IDisposable members
		public void Dispose() { }
		#endregion

		#region IPropertyBag members
		public System.Collections.Generic.Dictionary<string, string> PropertyBag { get; protected set; }
		#endregion

	}
}
