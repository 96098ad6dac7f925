/*
 * Runs the per-user backup host process. Main first points Console.Error at a log-file writer and
 * loads locales. It then takes a named mutex built from the user's SID, so a second copy for the
 * same account exits at once. The owning copy opens the named-pipe service host and publishes its
 * state through per-user named events. It starts the schedule manager's minute timer and a delayed
 * check for interrupted backups, then blocks until another process sets the stop event; errors
 * from then on, including unhandled and unobserved task exceptions, go to Console.Error and so
 * reach the log.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ObsaVio.Backup.BackupServices;
using QuareTia.Scheduler;
using WDLocale;
using WDLog;
using System.Reflection;
using System.IO;
using System.Text;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Security.Principal;
using System.Collections.Specialized;
using System.Diagnostics;

namespace QuareTia
{
    /// <summary>
    /// Program that execute the backup plans.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Represents the unhandled exception callback.
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The arguments</param>
        static void UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object; a thrown value that is not an Exception fails
            // the cast and nothing is written.
            Exception ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                Console.Error.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Represents the unhandled exception callback.
        /// </summary>
        /// <param name="ex">The Exception</param>
        /// <returns>Boolean</returns>
        static bool HandleUnobservedTaskException(Exception ex)
        {
            // Reached once per inner exception through AggregateException.Handle; the text lands
            // in the log through the writer set up in Main.
            Console.Error.WriteLine(ex.ToString());
            // Returning true marks the inner exception as handled, so Handle does not rethrow it
            // in a new AggregateException.
            return true;
        }

        /// <summary>
        /// Represents the unobserved task callback.
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="eventArgs">The arguments</param>
        static void UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs eventArgs)
        {
            //per MSDN...a 'safety' measure.  We don't want this homeless thread throwing exceptions
            //in our administrator thread
            eventArgs.SetObserved();

            AggregateException failures = eventArgs.Exception;
            if (failures != null)
            {
                failures.Handle(HandleUnobservedTaskException);
            }
        }

        /// <summary>
        /// Creates the shared logger, which writes a text file named after the ID under an app name
        /// made of "WD Backup" and the current user. It records the executable's file version and
        /// returns a writer whose WriteLine goes to the logger's error entry.
        /// </summary>
        static TextWriter InitializeLogger(string ID)
        {
            Program.Logger = new Logger(new NameValueCollection()
            {
                { "AppName", Path.Combine("WD Backup", Environment.UserName) },
                { "LogType", "txt" },
                { "LogFileName", String.Format("{0}.log", ID) },
                { "LogFileMaxSize", "16" }
            });

            Assembly execAssembly = Assembly.GetExecutingAssembly();
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(execAssembly.Location);
            Program.Logger.Log(String.Format("Backup version: {0}", fvi.FileVersion.ToString()), "");

            // Each Console.Error.WriteLine(string) call then becomes one LogError call with a null
            // second argument.
            return new ConsoleStreamWriter(Program.Logger.LogError);
        }

        /// <summary>
        /// Set only by InitializeLogger, so it is null until that has run.
        /// </summary>
        public static Logger Logger { get; set; }

        /// <summary>
        /// Loads the locales.
        /// </summary>
        private static void LoadLocale()
        {
            try
            {
                LocaleMgr.AppName = "WDBackup";
                //Add the default locale. 
                //All other locales must be added via file. 

                Assembly execAssembly = Assembly.GetExecutingAssembly();

                // If the embedded resource is missing, GetManifestResourceStream returns null and
                // the StreamReader constructor throws, which the catch below absorbs.
                using (StreamReader sr = new StreamReader(execAssembly.
                          GetManifestResourceStream("QuareTia.Locale.WDBackup.tmx")))
                {
                    LocaleMgr.AddLocaleFromXmlString(sr.ReadToEnd());  //Add the default locale. 
                    //All other locales must be added via file. 
                }

                // The file-based loads run only after the default locale was added; a throw from
                // any step skips the steps after it.
                LocaleMgr.LoadLocale("WDBackup", "WD Backup", "WDBackup.tmx");
                LocaleMgr.LoadLocale("WDUtilities", "WD Backup", "WDUtilities.tmx");
            }
            catch (Exception ex)
            {
                // Only the message is logged, and startup continues with whatever locales were
                // loaded by then.
                Console.Error.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// HandleProcessCorruptedStateExceptions, which needs SecurityCritical, lets the catch
        /// block in Main see corrupted-state exceptions such as access violations on the .NET
        /// Framework.
        /// </summary>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        [MTAThread]
        /// <summary>
        /// Main method of the executable
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            // From here on the service's errors, written to Console.Error, go to its log.
            Console.SetError(InitializeLogger("QuareTia"));

            // Runs after the logger is in place, so a locale failure written to Console.Error is
            // logged.
            LoadLocale();

            var windowsIdentity = WindowsIdentity.GetCurrent();

            // Non-word characters and underscores are stripped, so a SID such as S-1-5-18 yields
            // the name QuareTiasS1518; each Windows account thus gets its own mutex.
            String mutexName = Regex.Replace(String.Format("{0}-{1}", "QuareTias", windowsIdentity.User.ToString()), @"\W|_", "");

            bool wasMutexCreated;
            // Requests initial ownership; wasMutexCreated is false when another process already
            // made a mutex of this name, and then Main does nothing more and exits.
            using (Mutex mtxAppMutex = new Mutex(true, mutexName, out wasMutexCreated))
            {
                if (wasMutexCreated)
                {
                    AppDomain.CurrentDomain.UnhandledException += Program.UnhandledException;
                    TaskScheduler.UnobservedTaskException += Program.UnobservedTaskException;

                    // Named per user so other processes can open them; the initial state applies
                    // only to a newly made event, while an existing one keeps its state.
                    var stopWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, String.Format("BackupPlugin-{0}-Stop", windowsIdentity.User.ToString())); //ManualResetEvent
                    var stoppedWaitHandle = new EventWaitHandle(true, EventResetMode.ManualReset, String.Format("BackupPlugin-{0}-Stopped", windowsIdentity.User.ToString())); //ManualResetEvent
                    var startedWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, String.Format("BackupPlugin-{0}-Started", windowsIdentity.User.ToString()));
                    var suspendWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset, String.Format("Backups-{0}-Stop", windowsIdentity.User.ToString()));

                    ScheduleManager scheduleManager = null;

                    try
                    {
                        using (new QuareTias())
                        {
                            // When the schedule is not paused, a suspend event that already
                            // existed in the set state is cleared; when paused, it is left as it
                            // is.
                            if (!BackupPlanService.IsJobSchedulePaused())
                            {
                                suspendWaitHandle.Reset();
                            }

                            // Set only after the QuareTias constructor has opened the service
                            // host, so a process waiting on this event can connect.
                            startedWaitHandle.Set();

                            // Runs on a pool thread so the wait below is not held up.
                            Task.Factory.StartNew(CheckForInterruptedBackups);

                            // The constructor already starts the timer; Start itself does nothing.
                            scheduleManager = new ScheduleManager();
                            scheduleManager.Start();

                            // Blocks the main thread until another process sets the manual-reset
                            // stop event.
                            stopWaitHandle.WaitOne();

                            // Auto-reset, so setting it releases one waiting process; its name is
                            // stripped the same way as the mutex name.
                            String shutdownEventName = Regex.Replace(String.Format("wdbackup-shutdown-{0}", windowsIdentity.User.ToString()), @"\W|_", "");
                            var wdShutdownWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, shutdownEventName);
                            wdShutdownWaitHandle.Set();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures, for instance while opening the service host, are logged, and
                        // the finally block still publishes the stopped state.
                        Console.Error.WriteLine(ex.ToString());
                    }
                    finally
                    {
                        // On any exit from the try, suspend is set, started cleared and stopped
                        // set, in that order.
                        suspendWaitHandle.Set();
                        startedWaitHandle.Reset();
                        stoppedWaitHandle.Set();

                        // Null when the failure came before the manager was created.
                        if (scheduleManager != null)
                        {
                            try
                            {
                                // A failure while disposing the timer is ignored, so the pause and
                                // mutex disposal still happen.
                                scheduleManager.Stop();
                            }
                            catch
                            {
                            }
                        }

                        // The mutex is disposed only after this 200 ms pause, when the using block
                        // ends.
                        Thread.Sleep(200);
                    }
                }
            }
        }

        /// <summary>
        /// Checks for interrupted backup.  If the backup were interrupted, it's possible to resume the backup plan.
        /// </summary>
        private static void CheckForInterruptedBackups()
        {
            // The 15-second wait comes before the service call; an exception here faults the task,
            // which no code waits on.
            Thread.Sleep(15000);
            BackupPlanService.CheckForInterruptedBackups();
        }
    }
}
