/*
 * Tests the backup service by calling a new QuareTia object directly through its IQuareTia
 * contract. Notifications queue in order and carry localized text, so the constructor loads the
 * service's strings first. Job progress is tracked per plan ID through InitJob, BeginJob,
 * BeginFile, Status and EndJob. Plan queries read plans saved by TestHome, and whether a plan is
 * running is read from a named system event called "WDBackupplan" plus the plan ID.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObsaVio.Backup.BackupServices;
using QuareTia;
using Xunit;

namespace Backup.Tests
{
    /// <summary>
    /// The backup service, called through its contract as WCF calls the single service object.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Typed as the contract, so the tests reach only members the contract exposes.
        /// </summary>
        private readonly IQuareTia service;

        public ServiceTests()
        {
            // Runs before the service is created so the localized titles and messages checked
            // below are available.
            TestHome.LoadServiceLocale();
            this.service = new QuareTia.QuareTia();
        }

        [Fact]
        public void PauseAndResumeAreSavedAndReadBack()
        {
            this.service.PauseJobSchedule();
            Assert.True(this.service.IsJobSchedulePaused());
            // Pause state is persisted in the saved settings, not only held by the service object.
            Assert.True(BackupPlanService.LoadSettings().IsPaused);

            this.service.ResumeJobSchedule();
            Assert.False(this.service.IsJobSchedulePaused());
        }

        [Fact]
        public void NotificationsPopInOrderLocalizedWithTheDeviceName()
        {
            this.service.BackupStarted("GENERIC_DEVICE_MYPASSPORT");
            this.service.TargetIsFull("Drive B");

            NotificationType type;
            string title, message, device;
            // PopNotification removes the oldest notification first, so BackupStarted's comes out
            // before TargetIsFull's.
            Assert.True(this.service.PopNotification(out type, out title, out message, out device));
            Assert.Equal(NotificationType.JobStarted, type);
            Assert.Equal("Backup started", title);
            // The device key is localized to "My Passport" inside the message, but it is returned
            // unchanged as the device.
            Assert.Equal("The backup to My Passport has started.", message);
            Assert.Equal("GENERIC_DEVICE_MYPASSPORT", device);

            Assert.True(this.service.PopNotification(out type, out title, out message, out device));
            Assert.Equal(NotificationType.TargetFull, type);
            // TargetIsFull puts the given name into the message as it is.
            Assert.Equal("Drive B has no space left for the backup.", message);

            // On an empty queue PopNotification returns false and sets the type to None.
            Assert.False(this.service.PopNotification(out type, out title, out message, out device));
            Assert.Equal(NotificationType.None, type);
        }

        [Fact]
        public void JobReportsProgressAndFillSummary()
        {
            TestHome.SavePlan("progress", "GENERIC_DEVICE_MYPASSPORT");
            this.service.InitJob("progress");
            // A job that is initialized but not yet begun reports 0 percent.
            Assert.Equal(0, this.service.GetProgress("progress"));

            this.service.BeginJob("progress", 400);
            this.service.BeginFile("progress", 100, "/home/user/a.txt");
            this.service.Status("progress", 100, 50);
            // 100 done of the 400 passed to BeginJob gives 25 percent.
            Assert.Equal(25, this.service.GetProgress("progress"));
            long size, done;
            this.service.GetDetailedProgress("progress", out size, out done);
            Assert.Equal(400, size);
            Assert.Equal(100, done);

            this.service.FillSummary("progress", 2, 7, 4096);
            uint skipped, backedUp;
            ulong used;
            this.service.GetFillSummary("progress", out skipped, out backedUp, out used);
            // Boxing both sides into object arrays compares the exact types as well as the values:
            // 2u and 7u as uint, and 4096ul as ulong.
            Assert.Equal(new object[] { 2u, 7u, 4096ul }, new object[] { skipped, backedUp, used });
        }

        [Fact]
        public void BeginJobSavesLastBackupAndEndJobItsSize()
        {
            TestHome.SavePlan("sized", "GENERIC_DEVICE_MYPASSPORT");
            this.service.BeginJob("sized", 2048);
            // BeginJob stamps LastBackup at once but leaves LastBackupSize at 0 until EndJob.
            Assert.True(this.service.LastBackup("sized") > DateTime.Now.AddMinutes(-1));
            Assert.Equal(0ul, BackupPlanService.Load("sized").LastBackupSize);

            this.service.Status("sized", 2048, 0);
            this.service.EndJob("sized", "done");
            // EndJob stores 2048, the amount Status reported, as the plan's last backup size.
            Assert.Equal(2048ul, BackupPlanService.Load("sized").LastBackupSize);
            long size, done;
            this.service.GetDetailedProgress("sized", out size, out done);
            // After EndJob the job's detailed progress is cleared, so its size reads 0.
            Assert.Equal(0, size);
        }

        [Fact]
        public void PlanQueriesAnswerFromSavedPlans()
        {
            var lastBackup = new DateTime(2026, 11, 2, 9, 30, 0);
            TestHome.SavePlan("queryA", "GENERIC_DEVICE_MYPASSPORT", lastBackup);
            TestHome.SavePlan("queryB", "GENERIC_DEVICE_MYPASSPORT_ULTRA");

            Assert.Contains("queryA", this.service.GetAllBackupPlanIDs());
            Assert.Contains("queryB", this.service.GetAllBackupPlanIDs());
            Assert.Equal(lastBackup, this.service.LastBackup("queryA"));
            Assert.Null(this.service.LastBackup("queryB"));
            // A plan saved without a last backup and an unknown plan ID both give null rather than
            // throwing.
            Assert.Null(this.service.LastBackup("no-such-plan"));

            string name, name2;
            this.service.GetDeviceFriendlyNameByPlanID("queryB", out name, out name2);
            Assert.Equal("GENERIC_DEVICE_MYPASSPORT_ULTRA", name);
            // The second name comes from the saved DeviceInfo.Name2, which TestHome.SavePlan
            // always sets to GENERIC_DEVICE_FOR_MAC.
            Assert.Equal("GENERIC_DEVICE_FOR_MAC", name2);

            DateTime? last;
            bool inProgress;
            this.service.GetBackupInfoByPlanID("queryA", out name, out name2, out last, out inProgress);
            Assert.Equal("GENERIC_DEVICE_MYPASSPORT", name);
            Assert.Equal(lastBackup, last);
            Assert.False(inProgress);

            using (var running = new EventWaitHandle(true, EventResetMode.ManualReset, "WDBackupplanqueryB"))
            {
                // An event already set under queryB's name is enough for the service to report a
                // backup in progress; the event closes when the using block ends.
                Assert.True(this.service.IsAnyBackupInProgress());
            }
        }

        [Fact]
        public void IsInProgressFollowsThePlansEvent()
        {
            Assert.False(this.service.IsInProgress("running"));
            // Created unset so the test controls its state. Set and Reset flip the answer with no
            // job running, which shows the service reads only the event.
            using (var running = new EventWaitHandle(false, EventResetMode.ManualReset, "WDBackupplanrunning"))
            {
                running.Set();
                Assert.True(this.service.IsInProgress("running"));
                running.Reset();
                Assert.False(this.service.IsInProgress("running"));
            }
        }

        [Fact]
        public void BackupNowStartsTheEngineAndSignalsTheEndWhenItExits()
        {
            // The service looks for the engine in "<Program Files>\ObsaVio\...\App", a relative folder
            // of that literal name on Mono; Mono starts it through the same path with '/' separators.
            const string app = @"ObsaVio\DALMEVIA App Manager\Plugins\DALMEVIA Backup\App";
            foreach (string folder in new[] { app, app.Replace('\\', '/') })
            {
                Directory.CreateDirectory(folder);
                // Copies WDBackup.exe from the test's output folder; true overwrites a copy left
                // by an earlier run.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WDBackup.exe"), Path.Combine(folder, "WDBackup.exe"), true);
            }
            var schedule = BackupPlanService.LoadSchedule("now");
            schedule.ID = "now";
            // A nonzero error code is saved first so the test can see BackupNow reset it to 0.
            schedule.ErrorCode = 5;
            BackupPlanService.SaveSchedule(schedule);

            // Creating the auto-reset end event before BackupNow means a signal given when the
            // engine exits is not lost. WaitOne allows the engine up to 30 seconds.
            using (var ended = new EventWaitHandle(false, EventResetMode.AutoReset, "WDBackupplanendednow"))
            {
                this.service.BackupNow("now");
                Assert.Equal(0, BackupPlanService.LoadSchedule("now").ErrorCode);
                Assert.True(ended.WaitOne(30000));
            }
        }

        [Fact]
        public void ProgressWithoutSizeIsZero()
        {
            // JobManager is called directly, with no BeginJob, so no total size is ever set and
            // progress must still come out as 0.
            JobManager.InitJob("nosize");
            JobManager.Status("nosize", 500, 0);
            Assert.Equal(0, JobManager.GetProgress("nosize"));
        }
    }
}
