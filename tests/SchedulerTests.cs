/*
 * Tests ScheduleManager's next-run calculation for each trigger kind, its recording of a missed
 * hourly backup, its Backup Now job, and two date helpers. Each NextRun call builds a plan with a
 * fresh unique ID, so saved schedules never carry over between tests or runs. Expected times are
 * computed from the current clock truncated to the minute.
 */
using System;
using System.Threading;
using ObsaVio.Backup;
using ObsaVio.Backup.BackupServices;
using QuareTia.Scheduler;
using Xunit;

namespace Backup.Tests
{
    public class SchedulerTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own
        /// ScheduleManager.
        /// </summary>
        private readonly ScheduleManager scheduler = new ScheduleManager();

        /// <summary>
        /// Drops seconds and smaller units, so 14:37:52.3 gives 14:37:00.
        /// </summary>
        private static DateTime ThisMinute()
        {
            var now = DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
        }

        private RepeatableJob NextRun(BackupTrigger trigger, DateTime? lastBackup = null)
        {
            // The "N" format is 32 hex digits without dashes, giving a new plan ID on every call.
            var job = new RepeatableJob(new BackupPlan { ID = "sched" + Guid.NewGuid().ToString("N"), LastBackup = lastBackup, Schedule = new BackupSchedule { Trigger = trigger } });
            this.scheduler.CalculateNextRunTime(job);
            return job;
        }

        [Fact]
        public void HourlyPlanRunsAtTheNextFullHour()
        {
            var now = ThisMinute();
            // At 14:37 the expected run is 14:37 + 23 minutes = 15:00; at exactly 14:00 it is
            // 14:00 itself. A null trigger is the hourly case here.
            var expected = now.Minute == 0 ? now : now.AddMinutes(60 - now.Minute);
            Assert.Equal(expected, this.NextRun(null).NextRunTime);
        }

        [Fact]
        public void DailyPlanRunsAtItsTimeOfDay()
        {
            var at = ThisMinute().AddHours(2);
            Assert.Equal(at, this.NextRun(new DailyTrigger { Hour = at.Hour, Minute = at.Minute }).NextRunTime);

            var passed = ThisMinute().AddHours(-2);
            // A time of day that passed two hours ago moves to the same time tomorrow.
            Assert.Equal(passed.AddDays(1), this.NextRun(new DailyTrigger { Hour = passed.Hour, Minute = passed.Minute }).NextRunTime);
        }

        [Fact]
        public void WeeklyPlanRunsOnItsNextWeekday()
        {
            var tomorrow = DateTime.Today.AddDays(1).AddHours(10);
            // The flag is built as 1 shifted by the DayOfWeek number with Sunday as 0, so a
            // Wednesday (3) maps to 8.
            var day = (DaysOfWeek)(1 << (int)tomorrow.DayOfWeek);
            Assert.Equal(tomorrow, this.NextRun(new WeeklyTrigger { DayOfWeek = day, Hour = 10 }).NextRunTime);
        }

        [Fact]
        public void MonthlyPlanRunsOnTheFirstMondayOfTheMonth()
        {
            Func<DateTime, DateTime> firstMonday = month =>
            {
                var day = new DateTime(month.Year, month.Month, 1, 9, 0, 0);
                while (day.DayOfWeek != DayOfWeek.Monday)
                    day = day.AddDays(1);
                return day;
            };
            // This month's first Monday at 9:00 is expected if it is still ahead or is this
            // minute; otherwise next month's first Monday is expected.
            var expected = firstMonday(DateTime.Today) >= ThisMinute() ? firstMonday(DateTime.Today) : firstMonday(DateTime.Today.AddMonths(1));
            var trigger = new MonthlyTrigger { DayOfWeek = DaysOfWeek.Monday, WeekOfMonth = WeeksOfMonth.First, Hour = 9 };
            Assert.Equal(expected, this.NextRun(trigger).NextRunTime);
        }

        [Fact]
        public void MissedHourlyBackupIsRecorded()
        {
            var lastBackup = DateTime.Now.AddHours(-3);
            var job = this.NextRun(null, lastBackup);
            // The missed time is read back from the saved schedule, so CalculateNextRunTime must
            // persist it under the plan's ID.
            DateTime? missed = BackupPlanService.LoadSchedule(job.Plan.ID).MissedBackup;
            Assert.True(missed > lastBackup && missed <= DateTime.Now, "missed: " + missed);

            // Last backed up yesterday at 22:30: the missed hour is the one before this hour.
            var thisHour = DateTime.Today.AddHours(DateTime.Now.Hour);
            // Today minus 90 minutes is 22:30 yesterday; at 14:10 the expected missed backup is
            // 13:00.
            job = this.NextRun(null, DateTime.Today.AddMinutes(-90));
            Assert.Equal(thisHour.AddHours(-1), BackupPlanService.LoadSchedule(job.Plan.ID).MissedBackup);
        }

        [Fact]
        public void BackupNowJobStampsThePlan()
        {
            var plan = new BackupPlan { ID = "job" };
            this.scheduler.BackupNow(plan);
            // The job stamps the plan later, so the test polls up to 50 × 100 ms = 5 seconds for
            // LastBackup to appear.
            for (int i = 0; i < 50 && !plan.LastBackup.HasValue; i++)
                Thread.Sleep(100);
            Assert.True(plan.LastBackup > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public void LastWeekdayOfTheMonthStopsAtTheMonthsEnd()
        {
            // November 2026 has five Mondays (2 ... 30) and four Tuesdays (3 ... 24).
            var november = new DateTime(2026, 11, 18, 7, 45, 0);
            // The last Monday is the 30th, a fifth week. The last Tuesday is the 24th because a
            // fifth Tuesday would fall in the next month. The time of day is kept.
            Assert.Equal(new DateTime(2026, 11, 30, 7, 45, 0), november.DayOfMonth(WeekOfMonth.Last, DayOfWeek.Monday));
            Assert.Equal(new DateTime(2026, 11, 24, 7, 45, 0), november.DayOfMonth(WeekOfMonth.Last, DayOfWeek.Tuesday));
            // The second Monday is 2 + 7 = 9.
            Assert.Equal(new DateTime(2026, 11, 9, 7, 45, 0), november.DayOfMonth(WeekOfMonth.Second, DayOfWeek.Monday));
        }

        [Fact]
        public void StartOfWeekIsMidnightOfTheLastStartDay()
        {
            // From a Wednesday and from the following Sunday, the result is the Monday before at
            // midnight, so a Sunday counts in the week that began six days earlier.
            Assert.Equal(new DateTime(2026, 12, 14), new DateTime(2026, 12, 16, 15, 0, 0).StartOfWeek(DayOfWeek.Monday));
            Assert.Equal(new DateTime(2026, 12, 14), new DateTime(2026, 12, 20, 8, 0, 0).StartOfWeek(DayOfWeek.Monday));
        }
    }
}
