/*
 * Implements IBackupServerService as a client of the backup service reached through
 * QuareTiaClient. Each call gets a new proxy from GetInstance, makes one request and disposes the
 * proxy, so no connection state carries from one call to the next. BeginFile, Status, EndFile and
 * Message only queue their request to the thread pool and return at once; the other calls run on
 * the caller's thread. Most methods catch any exception, write it to standard error and return a
 * default value. The path properties name local folders for plans and backup stores.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace ObsaVio.BackupPlugin
{
	public class BackupPlanClient : IBackupServerService
	{
		string Settings { get { return "backup.config"; } }
		string PlanExtension { get { return ".backup_plan"; } }
		public string PlanPath
		{
			get
			{
				// Built on every read from the roaming application data folder plus a fixed
				// subfolder; CreateDirectory does nothing when the folder already exists, so
				// callers always get a folder that is there.
				string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"ObsaVio\WD Backup");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Relative names that end in the directory separator, so a file or folder name can be
		/// appended directly.
		/// </summary>
		public string BackupContainerFolder { get { return ".backup" + Path.DirectorySeparatorChar; } }

		public string BackupStore { get { return "WD Backup.swstor" + Path.DirectorySeparatorChar; } }

		public string UserStore
		{
			get
			{
				// Removes from the user name every character that is invalid in a file name or a
				// path, so it can serve as a folder name; e.g. user "a:b" gives BackupStore + "ab"
				// + separator, and a name made only of invalid characters leaves just BackupStore
				// + separator.
				string invalid = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
				Regex containsABadCharacter = new Regex("[" + Regex.Escape(invalid) + "]");
				return Path.Combine(BackupStore, containsABadCharacter.Replace(Environment.UserName, string.Empty) + Path.DirectorySeparatorChar);
			}
		}

		public string UserContainerStore { get { return UserStore; } }

		/// <summary>
		/// The proxy is opened inside the try, so a failure to connect is logged the same way as a
		/// fault raised by the service.
		/// </summary>
		public void InitializingJob(string planID)
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.InitJob(planID);
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		public void BeginJob(string planID, long totalSize)
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.BeginJob(planID, totalSize);
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		public void EndJob(string planID, string information)
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.EndJob(planID, information);
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Runs on a pool thread and expects exactly the tuple built by BeginFile; any other state
		/// makes tuple null, and the resulting exception is caught and logged like a service error.
		/// </summary>
		void OnBeginFile(object state)
		{
			try
			{
				Tuple<string, long, string> tuple = state as Tuple<string, long, string>;

				string planID = tuple.Item1;
				long fileSize = tuple.Item2;
				string file = tuple.Item3;

				using (var service = QuareTiaClient.GetInstance())
				{
					service.BeginFile(planID, fileSize, file);
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
			}
		}


		public void BeginFile(string planID, long fileSize, string file)
		{
			// Returns as soon as the work item is queued, so the caller never sees a service
			// error, and the pool does not promise to run items in the order queued (a Status
			// could reach the service before an earlier BeginFile).
			ThreadPool.QueueUserWorkItem(new WaitCallback(OnBeginFile), new Tuple<string, long, string>(planID, fileSize, file));
		}

		void OnStatus(object state)
		{
			try
			{
				Tuple<string, long, long> tuple = state as Tuple<string, long, long>;

				string planID = tuple.Item1;
				long jobAmountDone = tuple.Item2;
				long fileAmountDone = tuple.Item3;

				using (var service = QuareTiaClient.GetInstance())
				{
					service.Status(planID, jobAmountDone, fileAmountDone);
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
			}
		}

		public void Status(string planID, long jobAmountDone, long fileAmountDone)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(OnStatus), new Tuple<string, long, long>(planID, jobAmountDone, fileAmountDone));
		}

		void OnEndFile(object state)
		{
			try
			{
				Tuple<string> tuple = state as Tuple<string>;

				string planID = tuple.Item1;

				using (var service = QuareTiaClient.GetInstance())
				{
					service.EndFile(planID);
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
			}
		}

		public void EndFile(string planID)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(OnEndFile), new Tuple<string>(planID));
		}

		public short GetProgress(string planID)
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					// On any failure the method returns 0, the same value as a real progress of 0.
					return service.GetProgress(planID);
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}

			return 0;
		}

		public void GetDetailedProgress(string planID, out long size, out long done)
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					// Out parameters must be set on every path: the early return keeps the values
					// the service wrote, and the catch sets both to 0 before logging.
					service.GetDetailedProgress(planID, out size, out done);
					return;
				}
			}
			catch (Exception ex)
			{
				size = done = 0;
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		void OnMessage(object state)
		{
			try
			{
				Tuple<string, int, string> tuple = state as Tuple<string, int, string>;

				string planID = tuple.Item1;
				int code = tuple.Item2;
				string message = tuple.Item3;

				using (var service = QuareTiaClient.GetInstance())
				{
					service.Message(planID, code, message);
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
			}
		}

		public void Message(string planID, int code, String message)
		{
			ThreadPool.QueueUserWorkItem(new WaitCallback(OnMessage), new Tuple<string, int, string>(planID, code, message));
		}

		public void FillSummary(string planID, uint filesSkipped, uint filesBackedUp, ulong spaceUsed)
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.FillSummary(planID, filesSkipped, filesBackedUp, spaceUsed);
					return;
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		public void GetFillSummary(string planID, out uint filesSkipped, out uint filesBackedUp, out ulong spaceUsed)
		{
			// Zeroes all three outputs first so they stay 0 if the call throws; the assignment to
			// spaceUsed yields 0, which the cast feeds to both uint outputs.
			filesSkipped = filesBackedUp = (uint)(spaceUsed = 0);
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					// The proxy returns the skipped count and passes the other two through out
					// parameters, in a different order from this method's own.
					filesSkipped = service.GetFillSummary(out filesBackedUp, out spaceUsed, planID);
					return;
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		public bool IsInProgress(string planID)
		{
			// Builds the event name from a fixed prefix and the plan ID, then strips every
			// non-word character and underscore from the whole string; e.g. plan "a-b_1"
			// contributes "ab1", and the prefix loses its hyphens too.
			string name = Regex.Replace(string.Format("WDBackup-plan-{0}", planID), @"\W|_", "");
			// Opens the named event, creating it unsignaled if no process has made it yet;
			// WaitOne(0) tests without blocking, so the result is true only while some holder of
			// the manual-reset event has set it.
			using (EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.ManualReset, name))
			{
				return handle.WaitOne(0);
			}

		}

		public bool IsAnyBackupInProgress()
		{
			// This method has no catch, so a connection or service error reaches the caller.
			using (var service = QuareTiaClient.GetInstance())
			{
				return service.IsAnyBackupInProgress();
			}
		}

		public DateTime? LastBackup(string planID)
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					return service.LastBackup(planID);
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}

			// Null covers both a failed call and a plan the service reports with no last backup.
			return null;
		}

		public void BackupNow(string planID)
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.BackupNow(planID);
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}


		public void StopBackupProcess(string planID, string backupOrRestore)
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.StopBackupProcess(planID, backupOrRestore);
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		public string[] GetAllBackupPlanIDs()
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					return service.GetAllBackupPlanIDs();
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}

			// Null on failure, distinct from an empty array the service might return.
			return null;
		}

		public void GetDeviceFriendlyNameByPlanID(string planID, out string name, out string name2)
		{
			// Both names start empty so they stay empty if the call throws; a successful call
			// replaces them with the service's values.
			name = name2 = string.Empty;
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.GetDeviceFriendlyNameByPlanID(planID, out name, out name2);
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		public void GetVolumeDriveLetterByPlanID(string planID, out string driveLetter)
		{
			driveLetter = string.Empty;
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.GetVolumeDriveLetterByPlanID(planID, out driveLetter);
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		public void GetBackupInfoByPlanID(string planID, out string deviceName, out string deviceName2, out DateTime? lastbackup, out bool isInProgress)
		{
			// Defaults that remain if the service call throws: empty names, no last backup, not in
			// progress.
			deviceName = deviceName2 = string.Empty;
			lastbackup = null;
			isInProgress = false;
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.GetBackupInfoByPlanID(planID, out deviceName, out deviceName2, out lastbackup, out isInProgress);
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		public void PauseJobSchedule()
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.PauseJobSchedule();
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		public void ResumeJobSchedule()
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.ResumeJobSchedule();
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}

		public bool IsJobSchedulePaused()
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					return service.IsJobSchedulePaused();
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
			// A failure reads as "not paused".
			return false;
		}

		public void SoftwareUpdateAvailable()
		{
			try
			{
				using (var service = QuareTiaClient.GetInstance())
				{
					service.SoftwareUpdateAvailable();
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.ToString());
			}
		}
	}
}
