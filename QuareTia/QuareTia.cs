/*
 * Acts as a single shared service object that backup processes and the user interface call to
 * report and query backup jobs, raise notifications and start backups. Job progress calls update
 * JobManager's per-plan tables, then signal named Windows events derived from the plan ID, so
 * processes waiting on those names wake without polling. Notification calls queue a locale-key
 * record and set a per-user auto-reset event, and PopNotification drains the queue one entry at a
 * time. BackupNow launches the backup executable and remembers its process ID against a stop-event
 * name; on exit the process fires the same job-ended event that EndJob uses. Pausing sets a
 * per-user manual-reset event and persists the paused flag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using WDLog;
using ObsaVio.Backup;
using ObsaVio.Backup.BackupServices;
using ObsaVio.Backup.Events;
using WDLocale;

namespace QuareTia
{
    /// <summary>
    /// One service object handles every caller, and calls may run concurrently. Per-instance state
    /// therefore lives in concurrent collections, and cross-process state lives in named kernel
    /// events.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class QuareTia : IQuareTia
    {
        #region Private and public members, Constructors, etc.
        /// <summary>
        /// Manual-reset, so once PauseJobSchedule sets it, it stays signaled for every waiter until
        /// ResumeJobSchedule resets it.
        /// </summary>
        private static readonly EventWaitHandle StopBackupsEvent;
        /// <summary>
        /// Auto-reset: each Set releases one waiter, and sets made before anyone waits collapse
        /// into one. A consumer should therefore call PopNotification until it returns false.
        /// </summary>
        private static readonly EventWaitHandle NotificationEvent;
        private static readonly StopAllBackups StopAllBackupsEvent;
        /// <summary>
        /// Pending notifications in arrival order; PopNotification turns each entry's locale keys
        /// into text when it dequeues it.
        /// </summary>
        private readonly ConcurrentQueue<INotification> Notifications = new ConcurrentQueue<INotification>();
        /// <summary>
        /// Maps the process ID of each backup launched by BackupNow to its stop-event name.
        /// StopBackupProcess searches the names, and OnBackupProcessExited removes the entry.
        /// </summary>
        private ConcurrentDictionary<int, string> _backupProcesses = new ConcurrentDictionary<int, string>();

        /// <summary>
        /// Every event name embeds the current account's SID, as in Backups-&lt;SID&gt;-Stop.
        /// Processes of the same Windows user share one kernel object, while other users get their
        /// own.
        /// </summary>
        static QuareTia()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            StopBackupsEvent = new EventWaitHandle(false, EventResetMode.ManualReset, string.Format(@"Backups-{0}-Stop", identity.User.ToString()));
            StopAllBackupsEvent = new StopAllBackups();
            NotificationEvent = new EventWaitHandle(false, EventResetMode.AutoReset, string.Format(@"Backup-{0}-Notifications", identity.User.ToString()));
        }

        /// <summary>
        /// Built here because every catch block below depends on Logger being set.
        /// </summary>
        public QuareTia()
        {
            InitializeLogger("");
        }

        public Logger Logger { get; set; }
        
        #endregion

        #region IJobManager members
        /// <summary>
        /// The event is set before the setting is saved, so running backups see the pause at once.
        /// If loading or saving the settings throws, the event stays set, the error is only logged,
        /// and the caller gets no exception.
        /// </summary>
        public void PauseJobSchedule()
        {
            try
            {
                StopBackupsEvent.Set();
                IBackupSettings settings = BackupPlanService.LoadSettings();
                settings.IsPaused = true;
                BackupPlanService.SaveSettings(settings);
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.PauseJobSchedule", e);
            }
        }
        
        /// <summary>
        /// Mirrors PauseJobSchedule: the event is reset first, then the persisted flag is cleared,
        /// and failures are logged but not rethrown.
        /// </summary>
        public void ResumeJobSchedule()
        {
            try
            {
                StopBackupsEvent.Reset();
                IBackupSettings settings = BackupPlanService.LoadSettings();
                settings.IsPaused = false;
                BackupPlanService.SaveSettings(settings);
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.ResumeJobSchedule", e);
            }
        }

        /// <summary>
        /// Reads the persisted flag, not the event, so it reflects the last successful save. Errors
        /// are logged and rethrown.
        /// </summary>
        public bool IsJobSchedulePaused()
        {
            try
            {
                IBackupSettings settings = BackupPlanService.LoadSettings();
                return settings.IsPaused;
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.IsJobSchedulePaused", e);
                throw e;
            }
        }

        /// <summary>
        /// Only signals the StopAllBackups object; unlike pausing, nothing is written to the
        /// settings.
        /// </summary>
        public void StopAllJobs()
        {
            try
            {
                StopAllBackupsEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.StopAllJobs", e);
            }
        }

        /// <summary>
        /// Zeroes the plan's total, then wakes waiters on the init event.
        /// </summary>
        public void InitJob(string planID)
        {
            try
            {
                JobManager.InitJob(planID);
                // Removing non-word characters and underscores gives a stable event name: plan ID
                // {1A-2B_C} becomes WDBackupplaninit1A2BC. Any waiting process must build the name
                // the same way.
                string name = Regex.Replace(string.Format(@"WDBackup-plan-init{0}", planID), @"\W|_", "");
                EventWaitHandle jobInit = new EventWaitHandle(false, EventResetMode.AutoReset, name);
                jobInit.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.InitJob", e);
            }
        }

        /// <summary>
        /// The total and the plan's LastBackup time are stored before the begin event is set, so a
        /// process woken by it already reads the new values.
        /// </summary>
        public void BeginJob(string planID, long totalSize)
        {
            try
            {
                JobManager.BeginJob(planID, totalSize);
                string name = Regex.Replace(string.Format(@"WDBackup-plan-begin{0}", planID), @"\W|_", "");
                EventWaitHandle jobStart = new EventWaitHandle(false, EventResetMode.AutoReset, name);
                jobStart.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.BeginJob", e);
            }
        }
        
        /// <summary>
        /// JobManager clears the counters and saves the final size before the ended event fires, so
        /// a woken reader sees the finished state.
        /// </summary>
        public void EndJob(string planID, string information)
        {
            try
            {
                JobManager.EndJob(planID);
                string name = Regex.Replace(string.Format(@"WDBackup-plan-ended{0}", planID), @"\W|_", "");
                EventWaitHandle jobEnd = new EventWaitHandle(false, EventResetMode.AutoReset, name);
                jobEnd.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.EndJob", e);
            }
        }
        
        /// <summary>
        /// Only records the file name as the plan's current file; no event is signaled.
        /// </summary>
        public void BeginFile(string planID, long fileSize, string file)
        {
            try
            {
                JobManager.BeginFile(planID, file);
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.BeginFile", e);
            }
        }
        
        /// <summary>
        /// Stores the bytes done, then pulses the progress event.
        /// </summary>
        public void Status(string planID, long jobAmountDone, long fileAmountDone)
        {
            try
            {
                JobManager.Status(planID, jobAmountDone, fileAmountDone);
                string name = Regex.Replace(string.Format(@"WDBackup-plan-progress{0}", planID), @"\W|_", "");
                // The handle is closed right after Set, so the pulse reaches only processes that
                // already hold a handle to this name. If none is open, the event object is
                // destroyed and the signal is lost.
                using (EventWaitHandle jobProgress = new EventWaitHandle(false, EventResetMode.AutoReset, name))
                    jobProgress.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.Status", e);
            }
        }
        
        public void EndFile(string planID)
        {
            try
            {
                JobManager.EndFile(planID);
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.EndFile", e);
            }
        }
        
        /// <summary>
        /// Errors are logged and rethrown.
        /// </summary>
        public short GetProgress(string planID)
        {
            try
            {
                return JobManager.GetProgress(planID);
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.GetProgress", e);
                throw e;
            }
        }

        /// <summary>
        /// Gives raw byte counts, both 0 for a plan with no running job.
        /// </summary>
        public void GetDetailedProgress(string planID, out long size, out long done)
        {
            try
            {
                JobManager.GetDetailedProgress(planID, out size, out done);
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.GetProgress", e);
                throw e;
            }
        }

        public void Message(string planID, int code, string message)
        {
        }

        /// <summary>
        /// There is no try block, so exceptions from JobManager reach the caller unlogged.
        /// </summary>
        public void FillSummary(string planID, uint filesSkipped, uint filesBackedUp, ulong spaceUsed)
        {
            JobManager.FillSummary(planID, filesSkipped, filesBackedUp, spaceUsed);
        }

        /// <summary>
        /// Returns zeros for a plan that has no summary yet.
        /// </summary>
        public void GetFillSummary(string planID, out uint filesSkipped, out uint filesBackedUp, out ulong spaceUsed)
        {
            JobManager.GetFillSummary(planID, out filesSkipped, out filesBackedUp, out spaceUsed);
        }
        #endregion

        #region Backup state detection
        /// <summary>
        /// True only while some process keeps the manual-reset event WDBackupplan&lt;ID&gt;
        /// signaled. If no handle to that name exists, one is created unsignaled and the answer is
        /// false.
        /// </summary>
        public bool IsInProgress(string planID)
        {
            try
            {
                string name = Regex.Replace(string.Format(@"WDBackup-plan-{0}", planID), @"\W|_", "");
                // WaitOne(0) on a manual-reset event does not clear it, so testing never disturbs
                // the signaled state.
                using (EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.ManualReset, name))
                    return handle.WaitOne(0);   // test if set, don't wait
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.IsInProgress", e);
                throw e;
            }
        }

        /// <summary>
        /// Stops at the first plan found running. An exception from any plan's check is logged both
        /// in IsInProgress and here, then rethrown.
        /// </summary>
        public bool IsAnyBackupInProgress()
        {
            try
            {
                IEnumerable<IBackupPlan> enumPlans = BackupPlanService.GetBackupPlans();

                foreach (IBackupPlan bp in enumPlans)
                {
                    if (this.IsInProgress(bp.ID))
                    {
                        return  true;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.IsAnyBackupInProgress", e);
                throw e;
            }
        }

        /// <summary>
        /// IDs match with an ordinal, case-sensitive Equals; an unknown ID yields null rather than
        /// an error.
        /// </summary>
        public DateTime? LastBackup(string planID)
        {
            try
            {
                DateTime? lastBackup = null;
                IEnumerable<IBackupPlan> enumPlans = BackupPlanService.GetBackupPlans();
                IBackupPlan planitem = enumPlans.FirstOrDefault(x => x.ID.Equals(planID));
                if (planitem != null)
                {
                    lastBackup = planitem.LastBackup;
                }
                return lastBackup;
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.LastBackup", e);
                throw e;
            }
        }

        /// <summary>
        /// Lists every stored plan's ID in the order the plan service returns them.
        /// </summary>
        public string[] GetAllBackupPlanIDs()
        {
            try
            {
                IEnumerable<IBackupPlan> enumPlans = BackupPlanService.GetBackupPlans();
                return enumPlans.Select(x => x.ID).ToArray();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.GetAllBackupPlanIDs", e);
                throw e;
            }

        }
        /// <summary>
        /// Yields PathConverter's text for the plan's target: label and letter, the offline label,
        /// the display path, or trimmed text. An unknown plan or any failure leaves an empty
        /// string.
        /// </summary>
        public void GetVolumeDriveLetterByPlanID(string planID, out string driveLetter)
        {
            driveLetter = string.Empty;
            try
            {
                IEnumerable<IBackupPlan> enumPlans = BackupPlanService.GetBackupPlans();
                IBackupPlan planitem = enumPlans.FirstOrDefault(x => x.ID.Equals(planID));

                if (planitem != null)
                {
                    // The converter recognizes the plan only if it is a BackupPlan instance; any
                    // other IBackupPlan is shown as its ToString text with separators trimmed.
                    Converters.PathConverter instance = new Converters.PathConverter();
                    driveLetter = (string)instance.Convert(planitem, null, null, null);
                }
                else
                {
                    driveLetter = string.Empty;
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.GetVolumeDriveLetterByPlanID", e);
            }
        }

        /// <summary>
        /// Null names come back as empty strings. A plan whose Target or DeviceInfo is null throws
        /// inside; the error is logged and both names stay empty.
        /// </summary>
        public void GetDeviceFriendlyNameByPlanID(string planID, out string deviceName, out string deviceName2)
        {
            deviceName = string.Empty;
            deviceName2 = string.Empty;
            try
            {
                IEnumerable<IBackupPlan> enumPlans = BackupPlanService.GetBackupPlans();
                IBackupPlan planitem = enumPlans.FirstOrDefault(x => x.ID.Equals(planID));

                if (planitem != null)
                {
                    if (null != planitem.Target.DeviceInfo.Name)
                    {
                        deviceName = planitem.Target.DeviceInfo.Name;
                    }

                    if (null != planitem.Target.DeviceInfo.Name2)
                    {
                        deviceName2 = planitem.Target.DeviceInfo.Name2;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.GetVolumeDriveLetterByPlanID", e);
            }
        }        

        /// <summary>
        /// Each part is fetched in order, and LastBackup and IsInProgress rethrow. If one fails,
        /// the outputs after it keep their defaults; for example, isInProgress stays false when
        /// LastBackup throws.
        /// </summary>
        public void GetBackupInfoByPlanID(string planID, out string deviceName, out string deviceName2, out DateTime? lastbackup, out bool isInProgress)
        {
            deviceName = string.Empty;
            deviceName2 = string.Empty;
            lastbackup = null;
            isInProgress = false;
            try
            {
                GetDeviceFriendlyNameByPlanID(planID, out deviceName, out deviceName2);
                lastbackup = LastBackup(planID);
                isInProgress = IsInProgress(planID);
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.GetBackupInfoByPlanID", e);
            }
        }        
        #endregion

        #region Notification members
        /// <summary>
        /// Notifications store locale keys, so translation happens when they are popped. Each entry
        /// is queued before the event is set, so a consumer woken by the event finds the entry.
        /// </summary>
        public void BackupStarted(string device)
        {
            try
            {
                string title = "BACKUP_STARTED_hdr";
                string message = "BACKUP_STARTED_txt";
                Notifications.Enqueue(new Notification(NotificationType.JobStarted, title, message, device));
                NotificationEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.BackupStarted", e);
            }
        }
        
        public void BackupComplete(string device)
        {
            try
            {
                string title = "BACKUP_COMPLETE_hdr";
                string message = "BACKUP_COMPLETE_txt";
                Notifications.Enqueue(new Notification(NotificationType.JobEnded, title, message, device));
                NotificationEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.BackupComplete", e);
            }
        }

        public void TargetIsMissing(string device)
        {
            try
            {
                string title = "TARGET_IS_MISSING_hdr";
                string message = "TARGET_IS_MISSING_txt";
                Notifications.Enqueue(new Notification(NotificationType.TargetMissing, title, message, device));
                NotificationEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.TargetIsMissing", e);
            }
        }
        
        /// <summary>
        /// Uses the no-space error text as its message, while the other notifications pair header
        /// and text keys with a shared stem.
        /// </summary>
        public void TargetIsFull(string device)
        {
            try
            {
                string title = "TARGET_IS_FULL_hdr";
                string message = "ERROR_MSG_BACKUP_NOSPACE_txt";
                Notifications.Enqueue(new Notification(NotificationType.TargetFull, title, message, device));
                NotificationEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.TargetIsFull", e);
            }
        }

        public void BackupFailed(string device)
        {
            try
            {
                string title = "BACKUP_FAILED_hdr";
                string message = "BACKUP_FAILED_txt";
                Notifications.Enqueue(new Notification(NotificationType.BackupFailed, title, message, device));
                NotificationEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.BackupFailed", e);
            }
        }

        public void AuthenticationFailed(string device)
        {
            try
            {
                string title = "AUTHENTICATION_FAILED_hdr";
                string message = "AUTHENTICATION_FAILED_txt";
                Notifications.Enqueue(new Notification(NotificationType.AuthenticationFailed, title, message, device));
                NotificationEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.AuthenticationFailed", e);
            }
        }
        #endregion

        #region New MyCloud Notification members
        public void TargetIsLocked(string device)
        {
            try
            {
                string title = "TARGET_IS_LOCKED_hdr";
                string message = "TARGET_IS_LOCKED_txt";
                Notifications.Enqueue(new Notification(NotificationType.TargetLocked, title, message, device));
                NotificationEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.TargetIsLocked", e);
            }
        }

        /// <summary>
        /// Shares NotificationType.TargetFull with TargetIsFull; only the header and message keys
        /// tell the two apart.
        /// </summary>
        public void TargetIsFullPrune(string device)
        {
            try
            {
                string title = "TARGET_FULL_PRUNE_hdr";
                string message = "TARGET_FULL_PRUNE_NOTIFICATION_txt";
                Notifications.Enqueue(new Notification(NotificationType.TargetFull, title, message, device));
                NotificationEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.TargetIsFull", e);
            }
        }

        public void EngineInitError(string device)
        {
            try
            {
                string title = "ENGINE_INIT_ERROR_hdr";
                string message = "ENGINE_INIT_ERROR_txt";
                Notifications.Enqueue(new Notification(NotificationType.EngineInitError, title, message, device));
                NotificationEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.EngineInitError", e);
            }
        }

        /// <summary>
        /// Not tied to a device, so the device name is an empty string.
        /// </summary>
        public void SoftwareUpdateAvailable()
        {
            try
            {
                string title = "SOFTWARE_UPDATE_AVAILABLE_hdr";
                string message = "SOFTWARE_UPDATE_AVAILABLE_txt";
                Notifications.Enqueue(new Notification(NotificationType.SoftwareUpdateAvailable, title, message, string.Empty));
                NotificationEvent.Set();
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.SoftwareUpdateAvailable", e);
            }
        }
        #endregion


        #region Notification utility
        /// <summary>
        /// Returns false with all outputs at their defaults when the queue is empty. Otherwise it
        /// removes one entry and resolves its keys.
        /// </summary>
        public bool PopNotification(out NotificationType ntype, out string title, out string message, out string deviceName)
        {
            try
            {
                ntype = NotificationType.None;
                title = null;
                message = null;
                deviceName = null;

                INotification notification = null;
                if (Notifications.TryDequeue(out notification))
                {
                    ntype = notification.NotifyType;
                    title = LookupString(notification.Title);
                    // The localized message is a format string whose {0} receives the device name,
                    // itself passed through the locale lookup. deviceName returns the value before
                    // lookup.
                    message = string.Format(LookupString(notification.Message), LookupString(notification.DeviceName));
                    deviceName = notification.DeviceName;
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.PopNotification", e);
                throw e;
            }
        }

        /// <summary>
        /// Every key is looked up in the WDBackup string table.
        /// </summary>
        private string LookupString(string stringID)
        {
            return WDLocale.LocaleMgr.Instance.LookupString(stringID, "WDBackup");
        }

        /// <summary>
        /// Signals a stop event only if a tracked backup process registered exactly this name.
        /// </summary>
        public void StopBackupProcess(string planID, string backupOrRestore)
        {
            try
            {
                if (null != this._backupProcesses && this._backupProcesses.Count > 0)
                {
                    // BackupNow registers only the backup form, so a match needs backupOrRestore
                    // to be exactly "backup". Plan p-1 gives WDBackupsp1Stopbackup.
                    string name = Regex.Replace(string.Format(@"WDBackups-{0}-Stop-{1}", planID, backupOrRestore), @"\W|_", "");
                    foreach (KeyValuePair<int, string> kvPair in this._backupProcesses)
                    {
                        if (0 == string.Compare(name, kvPair.Value))
                        {
                            // Manual-reset, so the request stays signaled for every waiter rather
                            // than releasing just one.
                            EventWaitHandle mre = new EventWaitHandle(false, EventResetMode.ManualReset, name);
                            mre.Set();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Exception", "QuareTia.StopBackupProcess", e);
            }
        }

        /// <summary>
        /// Launches the backup executable for one plan without a window. Failures go to standard
        /// error rather than to Logger.
        /// </summary>
        public void BackupNow(string planID, string arguments = null)
        {
            try
            {
                // On 64-bit Windows the app is looked for under the 32-bit Program Files folder.
                string tempPath = Environment.Is64BitOperatingSystem ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                tempPath = Path.Combine(tempPath, @"ObsaVio\DALMEVIA App Manager\Plugins\DALMEVIA Backup\App");
                string fileName = "WDBackup.exe";
                string path = Path.Combine(tempPath, fileName);

                if (File.Exists(path))
                {
                    ProcessStartInfo p = new ProcessStartInfo(path);
                    p.UseShellExecute = false;

                    // The plan ID is quoted for the command line and followed by the backup verb.
                    // Extra arguments are appended as given, without quoting.
                    if (string.IsNullOrEmpty(arguments))
                    {
                        p.Arguments = QuoteArgument(planID) + " backup";
                    }
                    else
                    {
                        p.Arguments = QuoteArgument(planID) + " backup " + arguments;
                    }
                    p.CreateNoWindow = true;

                    // default = success
                    IBackupSchedule schedule = BackupPlanService.LoadSchedule(planID);
                    // A schedule without an ID is given the plan ID, so the saved schedule carries
                    // this plan's ID.
                    if (string.IsNullOrEmpty(schedule.ID))
                    {
                        schedule.ID = planID;
                    }
                    // Saving before Process.Start means this reset cannot land after anything the
                    // launched process writes.
                    schedule.ErrorCode = 0;
                    BackupPlanService.SaveSchedule(schedule);

                    Process wdBackup = Process.Start(p);

                    // The same name StopBackupProcess builds for the backup verb, and the form
                    // from which OnBackupProcessExited parses the plan ID.
                    string name = Regex.Replace(string.Format(@"WDBackups-{0}-Stop-backup", planID), @"\W|_", "");
                    this._backupProcesses.TryAdd(wdBackup.Id, name); // assumes that a backup will only be done once for each plan id and that the backup process will always finish
                    // Watched only once its entry is in, so an early exit finds it.
                    wdBackup.Exited += OnBackupProcessExited;
                    // Without EnableRaisingEvents the Exited handler never runs.
                    wdBackup.EnableRaisingEvents = true;
                }
                else
                {
                    // A missing executable is only reported; nothing is launched and the schedule
                    // is left unchanged.
                    Console.Error.WriteLine("BackupNow 2: path = " + path + " does not exist", "ObsaVio.Backup.BackupPlanService");
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Quotes one argument by the usual Windows command-line rules so the child process
        /// receives it unchanged. Text with no space, tab, newline, vertical tab or quote is
        /// returned as is, and empty text becomes a pair of quotes.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "\"\"";
            if (value.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
                return value;
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes are literal unless they precede a quote. Before a quote, each
                // backslash is doubled and one more escapes the quote, so x\"y becomes "x\\\"y".
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so the closing quote is not escaped: a b\ becomes
            // "a b\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Runs on a thread-pool thread when a launched backup exits. It drops the tracked entry
        /// and fires the same ended event as EndJob.
        /// </summary>
        private void OnBackupProcessExited(object sender, EventArgs e)
        {
            try
            {
                Console.WriteLine("OnBackupProcessExited");

                if (sender is Process)
                {
                    Process p = sender as Process;
                    string stopEventName = null;
                    this._backupProcesses.TryGetValue(p.Id, out stopEventName);

                    // Recovers the plan ID from the stored name: WDBackupsp1Stopbackup yields p1.
                    // The ID was already stripped, so stripping it again below rebuilds exactly
                    // the name EndJob uses for plan p-1.
                    Regex r = new Regex(@"^WDBackups(.*?)Stopbackup");
                    // If the process ID was not tracked, stopEventName is null and Match throws;
                    // the catch below logs it. The entry is removed only after its name has been
                    // read.
                    Match match = r.Match(stopEventName);
                    string planID = match.Groups[1].Value;

                    this._backupProcesses.TryRemove(p.Id, out stopEventName);

                    // force event query to wake up so that every few seconds is not required.
                    string name = Regex.Replace(string.Format(@"WDBackup-plan-ended{0}", planID), @"\W|_", "");
                    EventWaitHandle jobEnd = new EventWaitHandle(false, EventResetMode.AutoReset, name);
                    jobEnd.Set();
                }
            }
            catch (Exception exception)
            {
                Logger.LogError("Exception", "QuareTia.OnBackupProcessExited", exception);
            }
        }
        #endregion

        #region Logging
        /// <summary>
        /// Configures a text log whose app name joins the product name with the current Windows
        /// user name.
        /// </summary>
        private void InitializeLogger(string ID)
        {
            NameValueCollection config = new NameValueCollection();
            config.Add("AppName", Path.Combine("DALMEVIA Backup", System.Environment.UserName));
            config.Add("LogType", "txt");
            config.Add("LogFileName", "DALMEVIA Backup.log");
            config.Add("LogFileMaxSize", "16");
            Logger = new Logger(config);
            // The service's file version is logged first, so each instance's log identifies the
            // running build.
            Assembly assembly = Assembly.GetExecutingAssembly();
            var info = FileVersionInfo.GetVersionInfo(assembly.Location);
            Logger.Log(string.Format("BackupService version: {0}", info.FileVersion.ToString()));
        }
        #endregion

        #region Locale Loader
        /// <summary>
        /// Sets the locale manager's application name and loads the WDUtilities translation file;
        /// failures are written only to standard error.
        /// </summary>
        private class LocaleLoader
        {
            internal void LoadLocale()
            {
                try
                {
                    // AppName is set first, to the same WDBackup name that LookupString passes.
                    LocaleMgr.AppName = "WDBackup";
                    LocaleMgr.LoadLocale("WDUtilities", "DALMEVIA Backup", "WDUtilities.tmx");
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
            }
        }
        #endregion
    }
}
