using System;
using System.Reflection;
using System.ComponentModel.Composition;
using System.IO;
using System.Security.Policy;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using WDAppPlugin;
using WDLog = ObsaVio.BackupPlugin.WDLog;

namespace ObsaVio.BackupPlugin.Models
{
    /// <summary>
    /// MEF exports this under the contract name "AppPlugin" and type IAppPlugin; the host finds it
    /// by both.
    /// </summary>
    [Export("AppPlugin", typeof(IAppPlugin))]
    public class BackUpPlugin : IAppPlugin, IPropertyBag, IDisposable
    {
        private readonly AppDomain BackupDomain;
        private readonly ManualResetEvent ServicesStarting;
        private readonly EventWaitHandle ServicesStarted;
        private readonly EventWaitHandle ServicesStop;
        private readonly EventWaitHandle ServicesStopped;

        public BackUpPlugin()
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var pluginPath = Path.GetDirectoryName(executingAssembly.Location);

            // Create an AppDomain for the BackupService
            var domainSetup = new AppDomainSetup
            {
                ApplicationBase = pluginPath,
                ConfigurationFile = Path.Combine(pluginPath, "QuareTia.exe.config")
            };
            var evidence = AppDomain.CurrentDomain.Evidence;
            this.BackupDomain = AppDomain.CreateDomain("BackupDomain", evidence, domainSetup);

            var winIdentity = WindowsIdentity.GetCurrent();

            // Synchronization events
            this.ServicesStarting = new ManualResetEvent(false);
            // These events are named and keyed on the user's SID, so any process opening the same
            // name shares their state, and each Windows user gets a separate set.
            this.ServicesStarted = new EventWaitHandle(false, EventResetMode.ManualReset, string.Format("BackupPlugin-{0}-Started", winIdentity.User.ToString()));
            this.ServicesStop = new EventWaitHandle(false, EventResetMode.ManualReset, string.Format("BackupPlugin-{0}-Stop", winIdentity.User.ToString()));
            // Stopped starts out signaled because nothing is running yet, so waits on it return at
            // once.
            this.ServicesStopped = new EventWaitHandle(true, EventResetMode.ManualReset, string.Format("BackupPlugin-{0}-Stopped", winIdentity.User.ToString()));
        }

        /// <summary>
        /// Thread to host/start the WD Backup Service
        /// </summary>
        private void HostBackupServices()
        {
            // Ensure its stopped
            if (this.ServicesStarted.WaitOne(0))
            {
                WDLog.Logger.Log("Stopping WD Backup Service", "");
                this.ServicesStop.Set();
                // A service from an earlier host may still hold Started, so ask it to stop first.
                // The wait result is not checked: after 30 s startup goes ahead anyway.
                this.ServicesStopped.WaitOne(30000);
            }

            // Loop until we should quit
            do
            {
                // Both are cleared before every launch, so the loop condition reflects only a Stop
                // set during or after this run.
                this.ServicesStopped.Reset();
                this.ServicesStop.Reset();
                try
                {
                    WDLog.Logger.Log("Starting WD Backup Service", "");

                    var executingAssembly = Assembly.GetExecutingAssembly();
                    var path = Path.Combine(Path.GetDirectoryName(executingAssembly.Location), "App\\");

                    var startInfo = new ProcessStartInfo(Path.Combine(path, "QuareTia.exe"));
                    startInfo.UseShellExecute = false;
                    startInfo.WorkingDirectory = path;
                    startInfo.CreateNoWindow = true;

                    var process = new Process();
                    process.StartInfo = startInfo;
                    process.Start();
                    // Blocks this thread for the life of the service process. Any exit, normal or
                    // crash, leads to a relaunch unless Stop is set.
                    process.WaitForExit();
                    process.Dispose();
                }
                catch (Exception ex)
                {
                    WDLog.Logger.LogError(ex.ToString(), "BackupPlugin.Models.BackUpPlugin.HostBackupServices - Starting QuareTia.exe");
                }
                finally
                {
                    // This runs even when the launch throws. Setting Stopped releases anyone
                    // waiting in StopAsync or at startup.
                    this.ServicesStarted.Reset();
                    this.ServicesStopped.Set();
                }

                // Give a moment before we try again to prevent a tight restart loop
                Thread.Sleep(200);
            }
            while (!this.ServicesStop.WaitOne(0));

            // Clearing Starting only once the loop ends lets a later Start create a new host.
            this.ServicesStarting.Reset();
        }

        /// <summary>
        /// Start WD Backup Service
        /// </summary>
        public void Start()
        {
            // Lock the domain to prevent Start/Stop from executing at the same time
            lock (this.BackupDomain)
            {
                // If the service has been started then bugout
                // otherwise we were in the process of stopping when we got the start command
                // fall through and attempt to start it again
                if (!this.ServicesStarting.WaitOne(0))
                {
                    // Clear it
                    this.ServicesStopped.Reset();
                    // While Starting is set, further Start calls do nothing, so only one host task
                    // runs at a time.
                    this.ServicesStarting.Set();

                    // Create Long Running Task to host the backup service
                    Task.Factory.StartNew(() =>
                        {
                            // LongRunning gives this its own thread, since HostBackupServices
                            // blocks until the service exits and would otherwise hold a pool
                            // thread.
                            HostBackupServices();
                        },
                        TaskCreationOptions.LongRunning);

                    // The result is not checked, so Start returns after at most 5 s either way,
                    // still holding the lock.
                    this.ServicesStarted.WaitOne(5000);
                }
            }
        }

        /// <summary>
        /// Method executed as work item in thread pool to stop the server
        /// </summary>
        /// <param name="state">Not Used</param>
        protected void StopAsync(object state)
        {
            // Only stop if the server is running
            if (this.ServicesStarted.WaitOne(0))
            {
                this.ServicesStop.Set();
                // This wait runs on a pool thread, so the caller of Stop never blocks on it.
                this.ServicesStopped.WaitOne(5000);
            }
        }

        /// <summary>
        /// Stop backup service
        /// </summary>
        public void Stop()
        {
            // Signal to stop
            this.ServicesStop.Set();

            // Unfortunately we had to put this in a thread pool to approximate OneWay
            // as Stop may be called on another thread thats about to be destroyed
            // and we don't want to deref a dead/disposed object
            ThreadPool.QueueUserWorkItem(StopAsync);
        }

        #region IDisposable Members
        /// <summary>
        /// Stop only queues the wait, so the domain unload does not wait for the service process to
        /// exit.
        /// </summary>
        public void Dispose()
        {
           
            // Stop Services
            this.Stop();

            // Unload AppDomain
            AppDomain.Unload(this.BackupDomain);
        }

        /// <summary>
        /// Property Bag.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> PropertyBag { get; protected set; }
        #endregion
    }

}
