using System;
using System.ComponentModel.Composition;
using System.ServiceModel;

namespace ObsaVio.BackupPlugin
{
    /// <summary>
    /// BackupServerService
    /// </summary>
    [InheritedExport(typeof(IBackupServerService))]
    public interface IBackupServerService
    {
        /// <summary>
        /// Pause the background checking for backup jobs
        /// </summary>
        void PauseJobSchedule();

        /// <summary>
        /// Resume the background checking for backup jobs
        /// </summary>
        void ResumeJobSchedule();

        /// <summary>
        /// Is the job schedule paused
        /// </summary>
        /// <returns>True if paused</returns>
        bool IsJobSchedulePaused();

        /// <summary>
        /// Manually start a backup job
        /// </summary>
        /// <param name="planID">Plan to backup</param>
        void BackupNow(string planID);

        /// <summary>
        /// Get the root path of the backup store (eg. "Backup Store\\WDBackup (SERIAL)")
        /// </summary>
        string BackupContainerFolder { get; }
        /// <summary>
        /// Get the path at which all TimeMachine structure is saved (eg. "Backup Store/WDBackup (SERIAL)/WD-PortableDrive")
        /// </summary>
        string BackupStore { get; }
        /// <summary>
        /// Get the path to the user's preference folder (eg. "Backup Store/WDBackup (SERIAL)/UserName/Preferences")
        /// </summary>
        string UserStore { get; }
        /// <summary>
        /// Get a path for the user's container folder (eg. "Backup Store/WDBackup (SERIAL)/UserName")
        /// </summary>
        string UserContainerStore { get; }
        /// <summary>
        /// Get the path for the user's plan (eg. "Backup Store/WDBackup (SERIAL)/UserName/Plan/WD-PortableDrive")
        /// </summary>
        string PlanPath { get; }

        /// <summary>
        /// InitializingJob
        /// </summary>
        /// <param name="planID">planID</param>
        void InitializingJob(string planID);
        /// <summary>
        /// BeginJob
        /// </summary>
        /// <param name="planID">planId</param>
        /// <param name="totalSize">totalSize</param>
        void BeginJob(string planID, long totalSize);
        /// <summary>
        /// EndJob
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="information">information</param>
        void EndJob(string planID, string information);
        /// <summary>
        /// BeginFile
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="fileSize">fileSize</param>
        /// <param name="file">file</param>
        void BeginFile(string planID, long fileSize, string file);
        /// <summary>
        /// Status
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="jobAmountDone">jobAmountDone</param>
        /// <param name="fileAmountDone">fileAmountDone</param>
        void Status(string planID, long jobAmountDone, long fileAmountDone);
        /// <summary>
        /// EndFile
        /// </summary>
        /// <param name="planID">planID</param>
        void EndFile(string planID);
        /// <summary>
        /// GetProgress
        /// </summary>
        /// <param name="planID">planID</param>
        /// <returns>short</returns>
        short GetProgress(string planID);
        /// <summary>
        /// GetDetailedProgress
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="size">size</param>
        /// <param name="done">done</param>
        void GetDetailedProgress(string planID, out long size, out long done);
        /// <summary>
        /// Message
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="code">code</param>
        /// <param name="message">message</param>
        void Message(string planID, int code, string message);
        /// <summary>
        /// FillSummary
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="filesSkipped">filesSkipped</param>
        /// <param name="filesBackedUp">filesBackedUp</param>
        /// <param name="spaceUsed">spaceUsed</param>
        void FillSummary(string planID, uint filesSkipped, uint filesBackedUp, ulong spaceUsed);
        /// <summary>
        /// GetFillSummary
        /// </summary>
        /// <param name="filesSkipped">filesSkipped</param>
        /// <param name="filesBackedUp">filesBackedUp</param>
        /// <param name="spaceUsed">spaceUsed</param>
        /// <param name="planID">planID</param>
        void GetFillSummary(string planID, out uint filesSkipped, out uint filesBackedUp, out ulong spaceUsed);
        /// <summary>
        /// IsInProgress
        /// </summary>
        /// <param name="planID">planID</param>
        /// <returns>bool</returns>
        bool IsInProgress(string planID);
        /// <summary>
        /// IsAnyBackupInProgress
        /// </summary>
        /// <returns>bool</returns>
        bool IsAnyBackupInProgress();
        /// <summary>
        /// LastBackup
        /// </summary>
        /// <param name="planID">planID</param>
        /// <returns>DateTime</returns>
        Nullable<DateTime> LastBackup(string planID);
        /// <summary>
        /// GetAllBackupPlanIDs
        /// </summary>
        /// <returns>String[]</returns>
        string[] GetAllBackupPlanIDs();
        /// <summary>
        /// GetDeviceFriendlyNameByPlanID
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="name">name</param>
        /// <param name="name2">name2</param>
        void GetDeviceFriendlyNameByPlanID(string planID, out string name, out string name2);
        /// <summary>
        /// GetVolumeDriveLetterByPlanID
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="driveLetter">driveLetter</param>
        void GetVolumeDriveLetterByPlanID(string planID, out string driveLetter);
        /// <summary>
        /// GetBackupInfoByPlanID
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="deviceName">deviceName</param>
        /// <param name="deviceName2">deviceName2</param>
        /// <param name="lastbackup">lastbackup</param>
        /// <param name="isInProgress">isInProgress</param>
        void GetBackupInfoByPlanID(string planID, out string deviceName, out string deviceName2, out Nullable<DateTime> lastbackup, out bool isInProgress);
        /// <summary>
        /// Software update available
        /// </summary>
        void SoftwareUpdateAvailable();
    }
}
