using System;
using System.ServiceModel;
using System.Security.Principal;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace ObsaVio.BackupPlugin
{
	[GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	public class QuareTiaClient : System.ServiceModel.ClientBase<IQuareTia>, IQuareTia
	{
		internal static QuareTiaClient GetInstance()
		{
			var ident = WindowsIdentity.GetCurrent();
			string sidPostfix = Regex.Replace(ident.User.ToString(), @"\W|_", "");
			Uri endpoint = new Uri(string.Format("net.pipe://localhost/www.norvenor.backup/{0}/backupservice/", sidPostfix));
			return new QuareTiaClient(endpoint);
		}

		private QuareTiaClient()
		{
		}

		private QuareTiaClient(Uri endpoint)
            : base(new NetNamedPipeBinding(), new EndpointAddress(endpoint))
		{
		}

		public void PauseJobSchedule()
		{
			base.Channel.PauseJobSchedule();
		}

		public void ResumeJobSchedule()
		{
			base.Channel.ResumeJobSchedule();
		}

		public bool IsJobSchedulePaused()
		{
			return base.Channel.IsJobSchedulePaused();
		}

		public void BackupStarted(string device)
		{
			base.Channel.BackupStarted(device);
		}

		public void BackupComplete(string device)
		{
			base.Channel.BackupComplete(device);
		}

		public void TargetIsMissing(string device)
		{
			base.Channel.TargetIsMissing(device);
		}

		public void TargetIsFull(string device)
		{
			base.Channel.TargetIsFull(device);
		}

		public void BackupFailed(string device)
		{
			base.Channel.BackupFailed(device);
		}

		public void AuthenticationFailed(string device)
		{
			base.Channel.AuthenticationFailed(device);
		}

		public void SoftwareUpdateAvailable()
		{
			base.Channel.SoftwareUpdateAvailable();
		}

		public void TargetIsLocked(string device)
		{
			base.Channel.TargetIsLocked(device);
		}

		public void TargetIsFullPrune(string device)
		{
			base.Channel.TargetIsFullPrune(device);
		}

		public void EngineInitError(string device)
		{
			base.Channel.EngineInitError(device);
		}


		public bool PopNotification(out NotificationType ntype, out string title, out string message, out string deviceName)
		{
			return base.Channel.PopNotification(out ntype, out title, out message, out deviceName);
		}

		public void InitJob(string planID)
		{
			base.Channel.InitJob(planID);
		}

		public void BeginJob(string planID, long totalSize)
		{
			base.Channel.BeginJob(planID, totalSize);
		}

		public void EndJob(string planID, string information)
		{
			base.Channel.EndJob(planID, information);
		}

		public void BeginFile(string planID, long fileSize, string file)
		{
			base.Channel.BeginFile(planID, fileSize, file);
		}

		public void Status(string planID, long jobAmountDone, long fileAmountDone)
		{
			base.Channel.Status(planID, jobAmountDone, fileAmountDone);
		}

		public void EndFile(string planID)
		{
			base.Channel.EndFile(planID);
		}

		public short GetProgress(string planID)
		{
			return base.Channel.GetProgress(planID);
		}

		public void GetDetailedProgress(string planID, out long size, out long done)
		{
			base.Channel.GetDetailedProgress(planID, out size, out done);
		}

		public void Message(string planID, int code, string message1)
		{
			base.Channel.Message(planID, code, message1);
		}

		public void FillSummary(string planID, uint filesSkipped, uint filesBackedUp, ulong spaceUsed)
		{
			base.Channel.FillSummary(planID, filesSkipped, filesBackedUp, spaceUsed);
		}

		public uint GetFillSummary(out uint filesBackedUp, out ulong spaceUsed, string planID)
		{
			return base.Channel.GetFillSummary(out filesBackedUp, out spaceUsed, planID);
		}

		public bool IsInProgress(string planID)
		{
			return base.Channel.IsInProgress(planID);
		}

		public bool IsAnyBackupInProgress()
		{
			return base.Channel.IsAnyBackupInProgress();
		}

		public DateTime? LastBackup(string planID)
		{
			return base.Channel.LastBackup(planID);
		}

		public string[] GetAllBackupPlanIDs()
		{
			return base.Channel.GetAllBackupPlanIDs();
		}

		public void GetDeviceFriendlyNameByPlanID(string planID, out string deviceName, out string deviceName2)
		{
			base.Channel.GetDeviceFriendlyNameByPlanID(planID, out deviceName, out deviceName2);
		}

		public void GetVolumeDriveLetterByPlanID(string planID, out string driveLetter)
		{
			base.Channel.GetVolumeDriveLetterByPlanID(planID, out driveLetter);
		}

		public void GetBackupInfoByPlanID(string planID, out string deviceName, out string deviceName2, out DateTime? lastbackup, out bool isInProgress)
		{
			base.Channel.GetBackupInfoByPlanID(planID, out deviceName, out deviceName2, out lastbackup, out isInProgress);
		}

		public void BackupNow(string planID)
		{
			base.Channel.BackupNow(planID);
		}

		public void StopBackupProcess(string planID, string backupOrRestore)
		{
			base.Channel.StopBackupProcess(planID, backupOrRestore);
		}
	}
}
