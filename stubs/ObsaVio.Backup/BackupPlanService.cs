// Stand-in for the maker's backup library (ObsaVio.Backup.BackupServices): plans, schedules and
// settings kept as XML files in the user's "ObsaVio\WD Backup" application data folder, the
// folder BackupPlanClient.PlanPath names; backups run by starting the engine WDBackup.exe.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ObsaVio.Backup.BackupServices
{
    public static class BackupPlanService
    {
        private const string PlanExtension = ".backup_plan";
        private const string ScheduleExtension = ".backup_schedule";
        private const string SettingsFile = "backup.config";

        private static string PlanPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"ObsaVio\WD Backup");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static IEnumerable<IBackupPlan> GetBackupPlans()
        {
            return Directory.GetFiles(PlanPath, "*" + PlanExtension).Select(Load).ToList();
        }

        /// <summary>
        /// Takes a plan ID or the path of a plan file; null when there is no such plan.
        /// </summary>
        public static IBackupPlan Load(string planIDOrFile)
        {
            string fileName = File.Exists(planIDOrFile) ? planIDOrFile : Path.Combine(PlanPath, planIDOrFile + PlanExtension);
            BackupPlan plan = Read<BackupPlan>(fileName);
            if (plan != null)
            {
                plan.Schedule = LoadSchedule(plan.ID);
            }
            return plan;
        }

        public static void Save(IBackupPlan plan)
        {
            Write(Path.Combine(PlanPath, plan.ID + PlanExtension), (BackupPlan)plan);
            if (plan.Schedule != null)
            {
                plan.Schedule.ID = plan.ID;
                SaveSchedule(plan.Schedule);
            }
        }

        public static void Remove(IBackupPlan plan)
        {
            File.Delete(Path.Combine(PlanPath, plan.ID + PlanExtension));
            File.Delete(Path.Combine(PlanPath, plan.ID + ScheduleExtension));
        }

        /// <summary>
        /// A plan with no saved schedule gets an empty one, with no ID and no trigger.
        /// </summary>
        public static IBackupSchedule LoadSchedule(string planID)
        {
            return Read<BackupSchedule>(Path.Combine(PlanPath, planID + ScheduleExtension)) ?? new BackupSchedule();
        }

        public static void SaveSchedule(IBackupSchedule schedule)
        {
            Write(Path.Combine(PlanPath, schedule.ID + ScheduleExtension), (BackupSchedule)schedule);
        }

        public static IBackupSettings LoadSettings()
        {
            return Read<BackupSettings>(Path.Combine(PlanPath, SettingsFile)) ?? new BackupSettings();
        }

        public static void SaveSettings(IBackupSettings settings)
        {
            Write(Path.Combine(PlanPath, SettingsFile), (BackupSettings)settings);
        }

        public static bool IsJobSchedulePaused()
        {
            return LoadSettings().IsPaused;
        }

        /// <summary>
        /// Starts the engine WDBackup.exe, from the running program's folder, on the plan.
        /// </summary>
        public static void BackupNow(IBackupPlan plan)
        {
            var startInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WDBackup.exe"), "\"" + plan.ID + "\" backup");
            startInfo.UseShellExecute = false;
            Process.Start(startInfo);
        }

        /// <summary>
        /// A job that began and never ended leaves its plan with a last backup time and no size:
        /// such plans are backed up again.
        /// </summary>
        public static void CheckForInterruptedBackups()
        {
            foreach (IBackupPlan plan in GetBackupPlans().Where(x => x.LastBackup.HasValue && x.LastBackupSize == 0))
            {
                BackupNow(plan);
            }
        }

        private static T Read<T>(string fileName) where T : class
        {
            if (!File.Exists(fileName))
            {
                return null;
            }
            using (var stream = File.OpenRead(fileName))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        private static void Write<T>(string fileName, T value)
        {
            using (var stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }
    }
}
