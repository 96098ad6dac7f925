// Stand-in for the maker's backup library (ObsaVio.Backup): the plan model the service, the
// scheduler and the settings app read, kept as XML files by BackupPlanService.
using System;
using System.Xml.Serialization;

namespace ObsaVio.Backup
{
    public interface IBackupPlan
    {
        string ID { get; set; }
        DateTime? LastBackup { get; set; }
        ulong LastBackupSize { get; set; }
        BackupTarget Target { get; set; }
        IBackupSchedule Schedule { get; set; }
    }

    public class BackupPlan : IBackupPlan
    {
        public string ID { get; set; }
        public DateTime? LastBackup { get; set; }
        public ulong LastBackupSize { get; set; }
        public BackupTarget Target { get; set; }

        /// <summary>
        /// Kept in the plan's own schedule file, which BackupPlanService reads and writes with the
        /// plan.
        /// </summary>
        [XmlIgnore]
        public IBackupSchedule Schedule { get; set; }
    }

    public class BackupTarget
    {
        public string Path { get; set; }
        public string DisplayPath { get; set; }
        public string RootStore { get; set; }
        public DeviceInfo DeviceInfo { get; set; }
    }

    public class DeviceInfo
    {
        public string Name { get; set; }
        public string Name2 { get; set; }
    }

    public interface IBackupSchedule
    {
        string ID { get; set; }
        int ErrorCode { get; set; }
        DateTime? MissedBackup { get; set; }

        /// <summary>
        /// Null for a plan that is backed up every hour.
        /// </summary>
        BackupTrigger Trigger { get; set; }
    }

    public class BackupSchedule : IBackupSchedule
    {
        public string ID { get; set; }
        public int ErrorCode { get; set; }
        public DateTime? MissedBackup { get; set; }
        public BackupTrigger Trigger { get; set; }
    }

    public interface IDailyTrigger
    {
        int Hour { get; }
        int Minute { get; }
    }

    public interface IWeeklyTrigger : IDailyTrigger
    {
        DaysOfWeek DayOfWeek { get; }
    }

    public interface IMonthlyTrigger : IWeeklyTrigger
    {
        WeeksOfMonth WeekOfMonth { get; }
    }

    [XmlInclude(typeof(DailyTrigger)), XmlInclude(typeof(WeeklyTrigger)), XmlInclude(typeof(MonthlyTrigger))]
    public abstract class BackupTrigger
    {
        public int Hour { get; set; }
        public int Minute { get; set; }
    }

    public class DailyTrigger : BackupTrigger, IDailyTrigger
    {
    }

    public class WeeklyTrigger : BackupTrigger, IWeeklyTrigger
    {
        public DaysOfWeek DayOfWeek { get; set; }
    }

    public class MonthlyTrigger : WeeklyTrigger, IMonthlyTrigger
    {
        public WeeksOfMonth WeekOfMonth { get; set; }
    }

    [Flags]
    public enum DaysOfWeek
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }

    [Flags]
    public enum WeeksOfMonth
    {
        First = 1,
        Second = 2,
        Third = 4,
        Fourth = 8,
        Last = 16,
        Every = First | Second | Third | Fourth | Last
    }

    /// <summary>
    /// A backup found on a target.
    /// </summary>
    public interface IBackupMetadata
    {
        string BackupStoreLocation { get; }
    }

    public interface IBackupSettings
    {
        bool IsPaused { get; set; }
    }

    public class BackupSettings : IBackupSettings
    {
        public bool IsPaused { get; set; }
    }
}
