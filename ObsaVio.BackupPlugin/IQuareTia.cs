namespace ObsaVio.BackupPlugin {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// NotificationType
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotificationType", Namespace="http://schemas.datacontract.org/2004/07/QuareTia")]
    public enum NotificationType : int {
        /// <summary>
        /// None
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        /// <summary>
        /// JobStarted
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        JobStarted = 1,
        /// <summary>
        /// JobEnded
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        JobEnded = 2,
        /// <summary>
        /// AuthenticationFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AuthenticationFailed = 3,
        /// <summary>
        /// TargetMissing
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TargetMissing = 4,
        /// <summary>
        /// TargetFull
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TargetFull = 5,
        /// <summary>
        /// BackupFailed
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BackupFailed = 6,
        /// <summary>
        /// SoftwareUpdateAvailable
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SoftwareUpdateAvailable = 7,
        /// <summary>
        /// TargetLocked
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TargetLocked = 8,
        /// <summary>
        /// TargetFullPrune
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TargetFullPrune = 9,
        /// <summary>
        /// EngineInitError
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EngineInitError = 10,
    }

    /// <summary>
    /// IQuareTia
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://contracts.example/backup", ConfigurationName="ServiceReference1.IQuareTia")]
    public interface IQuareTia {
        /// <summary>
        /// PauseJobSchedule
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://contracts.example/backup/IQuareTia/PauseJobSchedule")]
        void PauseJobSchedule();
        
        /// <summary>
        /// ResumeJobSchedule
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://contracts.example/backup/IQuareTia/ResumeJobSchedule")]
        void ResumeJobSchedule();
        
        /// <summary>
        /// IsJobSchedulePaused
        /// </summary>
        /// <returns>bool</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/IsJobSchedulePaused", ReplyAction="http://contracts.example/backup/IQuareTia/IsJobSchedulePausedResponse")]
        bool IsJobSchedulePaused();
        
        /// <summary>
        /// BackupStarted
        /// </summary>
        /// <param name="device">device</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/BackupStarted", ReplyAction="http://contracts.example/backup/IQuareTia/BackupStartedResponse")]
        void BackupStarted(string device);
        
        /// <summary>
        /// BackupComplete
        /// </summary>
        /// <param name="device">device</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/BackupComplete", ReplyAction="http://contracts.example/backup/IQuareTia/BackupCompleteResponse")]
        void BackupComplete(string device);
        
        /// <summary>
        /// TargetIsMissing
        /// </summary>
        /// <param name="device">device</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/TargetIsMissing", ReplyAction="http://contracts.example/backup/IQuareTia/TargetIsMissingResponse")]
        void TargetIsMissing(string device);
        
        /// <summary>
        /// TargetIsFull
        /// </summary>
        /// <param name="device">device</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/TargetIsFull", ReplyAction="http://contracts.example/backup/IQuareTia/TargetIsFullResponse")]
        void TargetIsFull(string device);
        
        /// <summary>
        /// BackupFailed
        /// </summary>
        /// <param name="device">device</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/BackupFailed", ReplyAction="http://contracts.example/backup/IQuareTia/BackupFailedResponse")]
        void BackupFailed(string device);
        
        /// <summary>
        /// AuthenticationFailed
        /// </summary>
        /// <param name="device">device</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/AuthenticationFailed", ReplyAction="http://contracts.example/backup/IQuareTia/AuthenticationFailedResponse")]
        void AuthenticationFailed(string device);
        
        /// <summary>
        /// SoftwareUpdateAvailable
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/SoftwareUpdateAvailable", ReplyAction="http://contracts.example/backup/IQuareTia/SoftwareUpdateAvailableResponse")]
        void SoftwareUpdateAvailable();
        
        /// <summary>
        /// TargetIsLocked
        /// </summary>
        /// <param name="device">device</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/TargetIsLocked", ReplyAction="http://contracts.example/backup/IQuareTiaTargetIsLockedResponse")]
        void TargetIsLocked(string device);
        
        /// <summary>
        /// TargetIsFullPrune
        /// </summary>
        /// <param name="device">device</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/TargetIsFullPrune", ReplyAction="http://contracts.example/backup/IQuareTia/TargetIsFullPruneResponse")]
        void TargetIsFullPrune(string device);
        
        /// <summary>
        /// EngineInitError
        /// </summary>
        /// <param name="device">device</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/EngineInitError", ReplyAction="http://contracts.example/backup/IQuareTia/EngineInitErrorResponse")]
        void EngineInitError(string device);
        
        /// <summary>
        /// PopNotification
        /// </summary>
        /// <param name="ntype">ntype</param>
        /// <param name="title">title</param>
        /// <param name="message">message</param>
        /// <param name="deviceName">deviceName</param>
        /// <returns>bool</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/PopNotification", ReplyAction="http://contracts.example/backup/IQuareTia/PopNotificationResponse")]
        bool PopNotification(out NotificationType ntype, out string title, out string message, out string deviceName);
        
        /// <summary>
        /// InitJob
        /// </summary>
        /// <param name="planID">planID</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://contracts.example/backup/IQuareTia/InitJob")]
        void InitJob(string planID);
        
        /// <summary>
        /// BeginJob
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="totalSize">totalSize</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://contracts.example/backup/IQuareTia/BeginJob")]
        void BeginJob(string planID, long totalSize);
        
        /// <summary>
        /// EndJob
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="information">information</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://contracts.example/backup/IQuareTia/EndJob")]
        void EndJob(string planID, string information);
        
        /// <summary>
        /// BeginFile
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="fileSize">fileSize</param>
        /// <param name="file">file</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://contracts.example/backup/IQuareTia/BeginFile")]
        void BeginFile(string planID, long fileSize, string file);
        
        /// <summary>
        /// Status
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="jobAmountDone">jobAmountDone</param>
        /// <param name="fileAmountDone">fileAmountDone</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://contracts.example/backup/IQuareTia/Status")]
        void Status(string planID, long jobAmountDone, long fileAmountDone);
        
        /// <summary>
        /// EndFile
        /// </summary>
        /// <param name="planID">planID</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://contracts.example/backup/IQuareTia/EndFile")]
        void EndFile(string planID);
        
        /// <summary>
        /// GetProgress
        /// </summary>
        /// <param name="planID">planID</param>
        /// <returns>short</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/GetProgress", ReplyAction="http://contracts.example/backup/IQuareTia/GetProgressResponse")]
        short GetProgress(string planID);
        
        /// <summary>
        /// GetDetailedProgress
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="size">size</param>
        /// <param name="done">done</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/GetDetailedProgress", ReplyAction="http://contracts.example/backup/IQuareTia/GetDetailedProgressResponse")]
        void GetDetailedProgress(string planID, out long size, out long done);
        
        /// <summary>
        /// Message
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="code">code</param>
        /// <param name="message1">message</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://contracts.example/backup/IQuareTia/Message")]
        void Message(string planID, int code, [System.ServiceModel.MessageParameterAttribute(Name="message")] string message1);
        
        /// <summary>
        /// FillSummary
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="filesSkipped">filesSkipped</param>
        /// <param name="filesBackedUp">filesBackedUp</param>
        /// <param name="spaceUsed">spaceUsed</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://contracts.example/backup/IQuareTia/FillSummary")]
        void FillSummary(string planID, uint filesSkipped, uint filesBackedUp, ulong spaceUsed);
        
        /// <summary>
        /// GetFillSummary
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="filesBackedUp">filesBackedUp</param>
        /// <param name="spaceUsed">spaceUsed</param>
        /// <returns>filesSkipped</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/GetFillSummary", ReplyAction="http://contracts.example/backup/IQuareTia/GetFillSummaryResponse")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="filesSkipped")]
        uint GetFillSummary(out uint filesBackedUp, out ulong spaceUsed, string planID);
        
        /// <summary>
        /// IsInProgress
        /// </summary>
        /// <param name="planID">planID</param>
        /// <returns>bool</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/IsInProgress", ReplyAction="http://contracts.example/backup/IQuareTia/IsInProgressResponse")]
        bool IsInProgress(string planID);
        
        /// <summary>
        /// IsAnyBackupInProgress
        /// </summary>
        /// <returns>bool</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/IsAnyBackupInProgress", ReplyAction="http://contracts.example/backup/IQuareTia/IsAnyBackupInProgressResponse")]
        bool IsAnyBackupInProgress();
        
        /// <summary>
        /// LastBackup
        /// </summary>
        /// <param name="planID">planID</param>
        /// <returns>DateTime</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/LastBackup", ReplyAction="http://contracts.example/backup/IQuareTia/LastBackupResponse")]
        System.Nullable<System.DateTime> LastBackup(string planID);
        
        /// <summary>
        /// GetAllBackupPlanIDs
        /// </summary>
        /// <returns>String[]</returns>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/GetAllBackupPlanIDs", ReplyAction="http://contracts.example/backup/IQuareTia/GetAllBackupPlanIDsResponse")]
        string[] GetAllBackupPlanIDs();
        
        /// <summary>
        /// GetDeviceFriendlyNameByPlanID
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="name">name</param>
        /// <param name="name2">name2</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/GetDeviceFriendlyNameByPlanID", ReplyAction="http://contracts.example/backup/IQuareTia/GetDeviceFriendlyNameByPlanIDResponse")]
        void GetDeviceFriendlyNameByPlanID(string planID, out string name, out string name2);
        
        /// <summary>
        /// GetVolumeDriveLetterByPlanID
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="driveLetter">driveLetter</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/GetVolumeDriveLetterByPlanID", ReplyAction="http://contracts.example/backup/IQuareTia/GetVolumeDriveLetterByPlanIDResponse")]
        void GetVolumeDriveLetterByPlanID(string planID, out string driveLetter);
        
        /// <summary>
        /// GetBackupInfoByPlanID
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="deviceName">deviceName</param>
        /// <param name="deviceName2">deviceName2</param>
        /// <param name="lastbackup">lastbackup</param>
        /// <param name="isInProgress">isInProgress</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/GetBackupInfoByPlanID", ReplyAction="http://contracts.example/backup/IQuareTia/GetBackupInfoByPlanIDResponse")]
        void GetBackupInfoByPlanID(string planID, out string deviceName, out string deviceName2, out System.Nullable<System.DateTime> lastbackup, out bool isInProgress);
        
        /// <summary>
        /// BackupNow
        /// </summary>
        /// <param name="planID">planID</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/BackupNow", ReplyAction="http://contracts.example/backup/IQuareTia/BackupNowResponse")]
        void BackupNow(string planID);
        
        /// <summary>
        /// StopBackupProcess
        /// </summary>
        /// <param name="planID">planID</param>
        /// <param name="backupOrRestore">backupOrRestore</param>
        [System.ServiceModel.OperationContractAttribute(Action="http://contracts.example/backup/IQuareTia/StopBackupProcess", ReplyAction="http://contracts.example/backup/IQuareTia/StopBackupProcessResponse")]
        void StopBackupProcess(string planID, string backupOrRestore);
    }
}
