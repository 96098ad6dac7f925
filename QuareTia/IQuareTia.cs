/*
 * Declares the WCF contract through which job progress and device failures reach the service and
 * are read back by clients. One-way job calls carry a planID, and that same key lets request-reply
 * getters return the job's progress, summary and backup info. The device failure calls share their
 * kinds with NotificationType, which PopNotification hands back through its out parameters.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using WDLocale;
using WDLog;

namespace QuareTia
{
    /// <summary>
    /// EnumMember makes each member serialize by name, so renaming one breaks peers built against
    /// the old contract, and a value without EnumMember cannot be sent.
    /// </summary>
    [DataContract(Name = "NotificationType")]
    public enum NotificationType
    {
        [EnumMember]
        None,

        [EnumMember]
        JobStarted,

        [EnumMember]
        JobEnded,

        [EnumMember]
        AuthenticationFailed,

        [EnumMember]
        TargetMissing,

        [EnumMember]
        TargetFull,

        [EnumMember]
        BackupFailed,

        [EnumMember]
        SoftwareUpdateAvailable,

        [EnumMember]
        TargetLocked,

        [EnumMember]
        TargetFullPrune,
        
        [EnumMember]
        EngineInitError,
    }

    /// <summary>
    /// SessionMode.Allowed lets this contract run over bindings both with and without sessions.
    /// </summary>
    [ServiceContract(Namespace = "http://contracts.example/backup", SessionMode = SessionMode.Allowed, ProtectionLevel = System.Net.Security.ProtectionLevel.None)]
    public interface IQuareTia
    {
        #region Production Methods

        /// <summary>
        /// Being one-way, the caller gets no reply or fault, so it cannot tell whether the pause
        /// took effect; IsJobSchedulePaused reads the state back.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void PauseJobSchedule();

        [OperationContract(IsOneWay = true)]
        void ResumeJobSchedule();

        [OperationContract]
        bool IsJobSchedulePaused();

        /// <summary>
        /// Unlike pause and resume this is request-reply, so the caller blocks until the service
        /// returns.
        /// </summary>
        [OperationContract]
        void StopAllJobs();

        [OperationContract]
        void BackupStarted(string device);

        [OperationContract]
        void BackupComplete(string device);

        [OperationContract]
        void TargetIsMissing(string device);

        [OperationContract]
        void TargetIsFull(string device);

        [OperationContract]
        void TargetIsLocked(string device);

        [OperationContract]
        void TargetIsFullPrune(string device);

        [OperationContract]
        void EngineInitError(string device);

        [OperationContract]
        void BackupFailed(string device);

        [OperationContract]
        void AuthenticationFailed(string device);

        [OperationContract]
        void SoftwareUpdateAvailable();

        [OperationContract]
        bool PopNotification(out NotificationType ntype, out string title, out string message, out string deviceName);

        #endregion

        #region JOB INTERFACES

        /// <summary>
        /// Every job call carries planID, the key the getters below use to read that job's state
        /// back.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void InitJob(string planID);

        [OperationContract(IsOneWay = true)]
        void BeginJob(string planID, long totalSize);

        [OperationContract(IsOneWay = true)]
        void EndJob(string planID, string information);

        [OperationContract(IsOneWay = true)]
        void BeginFile(string planID, long fileSize, string file);

        /// <summary>
        /// Amounts are long, like the sizes passed to BeginJob and BeginFile, so values beyond int
        /// range fit.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Status(string planID, long jobAmountDone, long fileAmountDone);

        [OperationContract(IsOneWay = true)]
        void EndFile(string planID);

        #region Called By GUI

        /// <summary>
        /// Returns only a short; GetDetailedProgress gives the raw size and done counts, from which
        /// a finer ratio can be computed.
        /// </summary>
        [OperationContract]
        short GetProgress(string planID);

        [OperationContract]
        void GetDetailedProgress(string planID, out long size, out long done);

        [OperationContract(IsOneWay = true)]
        void Message(string planID, int code, string message);

        [OperationContract(IsOneWay = true)]
        void FillSummary(string planID, uint filesSkipped, uint filesBackedUp, ulong spaceUsed);

        [OperationContract]
        void GetFillSummary(string planID, out uint filesSkipped, out uint filesBackedUp, out ulong spaceUsed);

        [OperationContract]
        bool IsInProgress(string planID);

        [OperationContract]
        bool IsAnyBackupInProgress();

        /// <summary>
        /// Nullable, so the reply can carry no time at all, which a plain DateTime could not.
        /// </summary>
        [OperationContract]
        DateTime? LastBackup(string planID);

        [OperationContract]
        string[] GetAllBackupPlanIDs();

        [OperationContract]
        void GetDeviceFriendlyNameByPlanID(string planID, out string name, out string name2);

        [OperationContract]
        void GetVolumeDriveLetterByPlanID(string planID, out string driveLetter);

        /// <summary>
        /// Combines the name, last-backup and in-progress lookups into one round trip.
        /// </summary>
        [OperationContract]
        void GetBackupInfoByPlanID(string planID, out string deviceName, out string deviceName2,
            out DateTime? lastbackup, out bool isInProgress);

        #endregion

        /// <summary>
        /// Callers compiled against this interface may omit arguments, which then defaults to null.
        /// </summary>
        [OperationContract]
        void BackupNow(string planID, string arguments = null);
        
        [OperationContract]
        void StopBackupProcess(string planID, string backupOrRestore);

        #endregion
    }
}
