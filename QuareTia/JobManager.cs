/*
 * Keeps in-memory, per-plan backup progress in a process-wide singleton whose thread-safe
 * dictionaries are keyed by plan ID, and records start times and sizes in the persisted plan. The
 * expected order is InitJob, BeginJob with the total, repeated Status calls with bytes done, then
 * EndJob, which clears the counters and saves the final size. BeginFile and EndFile bracket each
 * file. Summary counts are kept apart and survive EndJob. Notification is an immutable carrier of
 * a type, locale keys and a device name.
 */
using System;
using System.Collections.Concurrent;
using ObsaVio.Backup;
using ObsaVio.Backup.BackupServices;

namespace QuareTia
{
    public class JobManager
    {
        /// <summary>
        /// Created eagerly; all static methods share this one instance.
        /// </summary>
        private static readonly JobManager Instance = new JobManager();
        private ConcurrentDictionary<string, long/*jobSize*/> JobSize;
        private ConcurrentDictionary<string, long/*jobDone*/> JobDone;
        private ConcurrentDictionary<string, string/*current file txt*/> JobFile;
        private ConcurrentDictionary<string, Tuple<uint, uint, ulong>/*skipped, backed up, space used*/> JobSummary;

        private JobManager()
        {
            JobSize = new ConcurrentDictionary<string, long>();
            JobDone = new ConcurrentDictionary<string, long>();
            JobFile = new ConcurrentDictionary<string, string>();
            JobSummary = new ConcurrentDictionary<string, Tuple<uint, uint, ulong>>();
        }

        public static void InitJob(string planID)
        {
            // A zero total makes GetProgress report 0 until BeginJob supplies the real size.
            Instance.JobSize[planID] = 0;
        }
        public static void BeginJob(string planID, long totalSize)
        {
            Instance.JobSize[planID] = totalSize;
            // The default size argument also resets the plan's LastBackupSize to 0 when the job
            // starts.
            SetLastBackup(planID, DateTime.Now);
        }
        public static void EndJob(string planID)
        {
            long size = 0, done = 0;
            // With |= the plan is saved if either counter existed; if only the done counter was
            // present, size stays 0 and 0 is saved.
            var removed = Instance.JobSize.TryRemove(planID, out size);
            removed |= Instance.JobDone.TryRemove(planID, out done);
            if (removed)
            {
                SetLastBackup(planID, null, (ulong)size);
            }
        }
        public static void BeginFile(string planID, string file)
        {
            Instance.JobFile[planID] = file;
        }
        public static void EndFile(string planID)
        {
            string removed;
            Instance.JobFile.TryRemove(planID, out removed);
        }
        public static void Status(string planID, long jobAmountDone, long fileAmountDone)
        {
            Instance.JobDone[planID] = jobAmountDone;
        }
        public static short GetProgress(string planID)
        {
            long size = 0, done = 0;
            Instance.JobSize.TryGetValue(planID, out size);
            Instance.JobDone.TryGetValue(planID, out done);

            // Example: 250 done of 1000 gives 25, and 999 of 1000 truncates to 99. An unknown plan
            // or a zero total gives 0.
            if (size != 0)
                return (short)((100.0 * done) / size);

            return 0;
        }
        public static void GetDetailedProgress(string planID, out long size, out long done)
        {
            // Missing entries leave both outputs at 0.
            Instance.JobSize.TryGetValue(planID, out size);
            Instance.JobDone.TryGetValue(planID, out done);
        }
        public static void FillSummary(string planID, uint filesSkipped, uint filesBackedUp, ulong spaceUsed)
        {
            Instance.JobSummary[planID] = Tuple.Create(filesSkipped, filesBackedUp, spaceUsed);
        }
        public static void GetFillSummary(string planID, out uint filesSkipped, out uint filesBackedUp, out ulong spaceUsed)
        {
            Tuple<uint, uint, ulong> summary;
            // A plan with no recorded summary reports all zeros.
            if (!Instance.JobSummary.TryGetValue(planID, out summary))
                summary = Tuple.Create(0u, 0u, 0ul);
            filesSkipped = summary.Item1;
            filesBackedUp = summary.Item2;
            spaceUsed = summary.Item3;
        }
        /// <summary>
        /// Loads the plan by ID and saves it back. LastBackup changes only when a time is given,
        /// but LastBackupSize is always overwritten.
        /// </summary>
        public static void SetLastBackup(string planID, DateTime? now = null, ulong size = 0)
        {
            IBackupPlan bp = BackupPlanService.Load(planID);
            if (now.HasValue)
            {
                bp.LastBackup = now;
            }

            bp.LastBackupSize = size;
            BackupPlanService.Save(bp);
        }
    }

    /// <summary>
    /// Title and Message hold locale keys, not text; the strings are resolved when the notification
    /// is popped.
    /// </summary>
    public class Notification : INotification
    {
        public Notification(NotificationType t, string title, string message, string device)
        {
            NotifyType = t;
            Title = title;
            Message = message;
            DeviceName = device;
        }

        public NotificationType NotifyType { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        public string DeviceName { get; private set; }
    }
}
