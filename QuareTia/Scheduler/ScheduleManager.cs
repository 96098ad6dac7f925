/*
 * Decides when plan backups run. A thread-pool timer ticks at each whole minute; ticks at minute 0
 * or 30 do work unless the job schedule is paused. On those ticks, every plan from
 * BackupPlanService gets a fresh RepeatableJob, its next run time is computed from the trigger
 * type, and a task runs the backup once the tick time has reached that time. Computing the next
 * run also compares it with the plan's last backup; where a scheduled time fell between them, it
 * is saved as the schedule's missed backup. Stop disposes the timer; Start does nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using QuareTia.Scheduler;
using ObsaVio.Backup.BackupServices;

namespace QuareTia.Scheduler
{
    public class ScheduleManager
    {
        public const int ONE_MILLISECOND = 1;
        public const int ONE_SECOND      = 1000 * ONE_MILLISECOND;
        public const int ONE_MINUTE      = 60 * ONE_SECOND;
        /// <summary>
        /// Values are milliseconds, so ONE_HOUR is 3,600,000.
        /// </summary>
        public const int ONE_HOUR        = 60 * ONE_MINUTE;



        private Timer timer;

        
        /// <summary>
        /// The default of 300000 ms becomes 300 here.
        /// </summary>
        private int intervalInSeconds;

        public ScheduleManager(int periodMilliSeconds = 300000)
        {
            this.intervalInSeconds = periodMilliSeconds / ONE_SECOND;
            // Delay to the next whole minute: at 10:15:42 it is 18 s, and at 10:15:00 a full 60 s;
            // the period is one minute.
            var secondsUntilNextMinute = 60 - DateTime.Now.Second % 60;
            timer = new Timer(this.OnTimedEvent, null, new TimeSpan(0, 0, 0, secondsUntilNextMinute, 0), new TimeSpan(0, 0, 1, 0, 0));
        }

        /// <summary>
        /// The timer already runs from the constructor, so ticks can come before this is called.
        /// </summary>
        public void Start()
        {
        }

        public void Stop()
        {
            // Ends further ticks; a callback already running is not stopped.
            timer.Dispose();
        }

        private void OnTimedEvent(object stateInfo)
        {
            try
            {
                // Each tick is set again for the next whole minute, so the delays of many ticks do
                // not add up and skip minute 0 or 30.
                timer.Change(new TimeSpan(0, 0, 0, 60 - DateTime.Now.Second % 60, 0), new TimeSpan(0, 0, 1, 0, 0));
                var timerNow = DateTime.Now;
                // Tick time with milliseconds dropped, used both for the run decision and for the
                // log.
                var now = timerNow.AddMilliseconds(-DateTime.Now.Millisecond);

                // Only ticks at :00 and :30 do work, for example 14:30:00 but not 14:31:00.
                bool timerOn = (now.Minute == 0) || (now.Minute == 30);
                if (timerOn)
                {
                    // A paused schedule skips the whole tick, including the missed-run check.
                    if (BackupPlanService.IsJobSchedulePaused())
                    {
                        return;
                    }

                    var plans = BackupPlanService.GetBackupPlans();
                    foreach (var p in plans)
                    {
                        // A new job per plan per tick, so the NextRunTime and LastRunTime it holds
                        // do not carry over to later ticks.
                        RepeatableJob job = new RepeatableJob(p);
                        CalculateNextRunTime(job);

                        // job is declared in the loop body, so each task captures its own plan.
                        Task.Factory.StartNew(() =>
                        {
                            // For an hourly plan at the 14:00 tick the next run is 14:00, not
                            // later than now, so it runs; at the 14:30 tick it is 15:00 and the
                            // job is skipped.
                            if (now < job.NextRunTime)
                            {
                                Console.WriteLine(
                                    "Job \"{0}\" did not execute, next run time is {1}",
                                    job.Name,
                                    job.NextRunTime);
                                return;
                            }

                            Console.WriteLine("Job \"{0}\" executed at {1}", job.Name, now.ToString());
                            // Runs the backup on this pool thread through RepeatableJob.DoJob.
                            job.ExecuteJob();
                            job.LastRunTime = now;
                        });
                    }

                }
            }
            catch (Exception ex)
            {
                // A failure anywhere in the tick, such as loading plans or computing run times, is
                // logged and the timer keeps going.
                Console.Error.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Computes the run time, which may save a missed backup, but keeps no reference to the
        /// job.
        /// </summary>
        public void ScheduleJob(ObsaVio.Backup.IBackupPlan plan)
        {
            var job = new RepeatableJob(plan);
            CalculateNextRunTime(job);
        }

        /// <summary>
        /// Starts the job on a pool thread and returns at once; exceptions stay in the task.
        /// </summary>
        public void BackupNow(ObsaVio.Backup.IBackupPlan plan)
        {
            var backupNowJob = new BackupNowJob(plan);
            Task.Factory.StartNew(() =>
            {
                backupNowJob.ExecuteJob();
            });
        }

        private void CalculateNextHourly(RepeatableJob job)
        {
            var now = DateTime.Now;
            // At 14:20 this is 40, so the next run is 15:00; at 14:00 it is 60, and the start of
            // the current hour is used instead.
            int minutesUntilNextHour = 60 - now.Minute % 60;
            if (minutesUntilNextHour == 60)
            {
                job.NextRunTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
            }
            else
            {
                job.NextRunTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0).AddMinutes(minutesUntilNextHour);
            }

            // For a nullable DateTime this is true when LastBackup has a value, which
            // CalculateLastMissedRT needs.
            if (job.Plan.LastBackup != null)
            {
                //Previous execution was in the past, this may be a scheduled that was missed
                this.CalculateLastMissedRT(job);
            }
        }

        private void CalculateNextDaily(RepeatableJob job)
        {
            var now = DateTime.Now;
            int hour = now.Hour;
            int minute = now.Minute;

            // Reached only for daily triggers through CalculateNextRunTime; unlike the other
            // paths, no missed-run check is made.
            var dailyTrigger = job.Plan.Schedule.Trigger as ObsaVio.Backup.IDailyTrigger;
            // A trigger at 02:00 gives today at 01:59 and at 02:00, and tomorrow from 02:01 on,
            // since an equal minute is not later.
            if (hour > dailyTrigger.Hour ||
               ((hour == dailyTrigger.Hour) && (minute > dailyTrigger.Minute)))
            {
                job.NextRunTime = new DateTime(now.Year, now.Month, now.Day, dailyTrigger.Hour, dailyTrigger.Minute, 0).AddDays(1);
            }
            else
            {
                job.NextRunTime = new DateTime(now.Year, now.Month, now.Day, dailyTrigger.Hour, dailyTrigger.Minute, 0);
            }
        }

        /// <summary>
        /// Looks for a scheduled time that fell after the plan's last backup and before the
        /// computed next run, and records it through SetMissedBackup; both callers invoke it only
        /// when LastBackup has a value.
        /// </summary>
        private void CalculateLastMissedRT(RepeatableJob job)
        {
            var now = DateTime.Now;
            var presentDT = new DateTime(now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

            int hour = -1;
            int min = -1;

            List<DayOfWeek> planDaysOfWeek = null;
            List<WeekOfMonth> planWeeksOfMonth = null;

            DateTime? aMissedDateTime = null;

            // Weekly triggers reuse the monthly scan with all five week positions, so each chosen
            // weekday is tried at every week of the month.
            if (job.Plan.Schedule.Trigger is ObsaVio.Backup.IMonthlyTrigger)
            {
                var mt = job.Plan.Schedule.Trigger as ObsaVio.Backup.IMonthlyTrigger;
                var planDOW = mt.DayOfWeek;
                var planWOM = mt.WeekOfMonth;


                planDaysOfWeek = GetPlannedDaysOfWeek(planDOW);
                planWeeksOfMonth = GetPlannedWeeksOfMonth(planWOM);

                hour = mt.Hour;
                min = mt.Minute;
            }
            else if (job.Plan.Schedule.Trigger is ObsaVio.Backup.IWeeklyTrigger)
            {
                var wt = job.Plan.Schedule.Trigger as ObsaVio.Backup.IWeeklyTrigger;
                var planDOW = wt.DayOfWeek;

                planDaysOfWeek = GetPlannedDaysOfWeek(planDOW);
                planWeeksOfMonth = GetPlannedWeeksOfMonth(
                    ObsaVio.Backup.WeeksOfMonth.First |
                    ObsaVio.Backup.WeeksOfMonth.Second |
                    ObsaVio.Backup.WeeksOfMonth.Third |
                    ObsaVio.Backup.WeeksOfMonth.Fourth |
                    ObsaVio.Backup.WeeksOfMonth.Last);

                hour = wt.Hour;
                min = wt.Minute;
            }

            if (job.Plan.Schedule.Trigger is ObsaVio.Backup.IMonthlyTrigger ||
                job.Plan.Schedule.Trigger is ObsaVio.Backup.IWeeklyTrigger)
            {
                // Scans twelve months from the last backup's month; DayOfMonth uses only the year
                // and month of the shifted date, together with the trigger time.
                for (int monthIX = 1; monthIX <= 12; monthIX++)
                {
                    foreach (var weekOfMonth in planWeeksOfMonth)
                        foreach (var dayOfWeek in planDaysOfWeek)
                        {
                            var curDateTime = new DateTime(job.Plan.LastBackup.Value.Year, job.Plan.LastBackup.Value.Month, job.Plan.LastBackup.Value.Day, hour, min, 0).AddMonths(monthIX - 1).DayOfMonth(weekOfMonth, dayOfWeek);

                            // Keeps occurrences after the last backup (its seconds dropped) and
                            // before the next run time; a later match in loop order (month, then
                            // week, then day) replaces an earlier one.
                            if (curDateTime > job.Plan.LastBackup.Value.AddSeconds(-job.Plan.LastBackup.Value.Second))
                            {

                                if (curDateTime < job.NextRunTime.AddSeconds(-job.Plan.LastBackup.Value.Second))
                                {
                                    aMissedDateTime = curDateTime;
                                }
                            }
                        }
                }
            }
            else
            {
                // Hourly case: start of the hour after the last backup, so 13:47:12 gives
                // 14:00:00.
                aMissedDateTime = job.Plan.LastBackup.Value.AddHours(1).AddMinutes(-job.Plan.LastBackup.Value.Minute).AddSeconds(-job.Plan.LastBackup.Value.Second);

                // If the present hour is later, the start of the previous hour is used, so at
                // 16:20 that is 15:00; in the same hour, the hour start stands once the present
                // minute is past zero.
                if (presentDT.Date.AddHours(presentDT.Hour) > aMissedDateTime.Value.Date.AddHours(aMissedDateTime.Value.Hour))
                {
                    aMissedDateTime = presentDT.AddHours(-1).AddMinutes(-presentDT.Minute).AddSeconds(-presentDT.Second);
                }
                else if (presentDT.Date.AddHours(presentDT.Hour) == aMissedDateTime.Value.Date.AddHours(aMissedDateTime.Value.Hour))
                {
                    if (presentDT.Minute > aMissedDateTime.Value.Minute)
                    {
                        aMissedDateTime = presentDT.AddMinutes(-presentDT.Minute).AddSeconds(-presentDT.Second);
                    }
                }
            }

            if (job.Plan.Schedule.Trigger is ObsaVio.Backup.IMonthlyTrigger ||
                job.Plan.Schedule.Trigger is ObsaVio.Backup.IWeeklyTrigger)
            {
                // A candidate is saved only if one was found and it is later than the last backup.
                if (aMissedDateTime.HasValue && aMissedDateTime.Value > job.Plan.LastBackup)
                {
                    this.SetMissedBackup(job.Plan.ID, aMissedDateTime);
                }
            }
            else
            {
                // With a last backup at 13:47 and the present at 14:20, 14:00 is recorded; at
                // exactly 14:00 the candidate equals the present time and nothing is saved.
                if (presentDT > aMissedDateTime)
                    this.SetMissedBackup(job.Plan.ID, aMissedDateTime);
            }
        }

        private void SetMissedBackup(string planID, DateTime? potentialMissedRunTime)
        {
            // Reads, changes and saves the stored schedule; a null or empty ID is replaced by the
            // plan ID before saving.
            var schedule = BackupPlanService.LoadSchedule(planID);
            if (String.IsNullOrEmpty(schedule.ID))
            {
                schedule.ID = planID;
            }

            schedule.MissedBackup = potentialMissedRunTime;

            BackupPlanService.SaveSchedule(schedule);
        }

        /// <summary>
        /// Finds the earliest occurrence at or after the current minute among the planned week and
        /// day combinations, over twelve months starting with this one.
        /// </summary>
        private void CalculateNextRT(RepeatableJob job)
        {
            var now = DateTime.Now;
            var presentDT = new DateTime(now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

            int hour = -1;
            int min = -1;

            List<DayOfWeek> planDaysOfWeek = null;
            List<WeekOfMonth> planWeeksOfMonth = null;

            if (job.Plan.Schedule.Trigger is ObsaVio.Backup.IMonthlyTrigger)
            {
                var mt = job.Plan.Schedule.Trigger as ObsaVio.Backup.IMonthlyTrigger;
                var planDOW = mt.DayOfWeek;
                var planWOM = mt.WeekOfMonth;

                planDaysOfWeek = GetPlannedDaysOfWeek(planDOW);
                planWeeksOfMonth = GetPlannedWeeksOfMonth(planWOM);

                hour = mt.Hour;
                min = mt.Minute;
            }
            else if (job.Plan.Schedule.Trigger is ObsaVio.Backup.IWeeklyTrigger)
            {
                var wt = job.Plan.Schedule.Trigger as ObsaVio.Backup.IWeeklyTrigger;
                var planDOW = wt.DayOfWeek;

                planDaysOfWeek = GetPlannedDaysOfWeek(planDOW);
                planWeeksOfMonth = GetPlannedWeeksOfMonth(
                    ObsaVio.Backup.WeeksOfMonth.First |
                    ObsaVio.Backup.WeeksOfMonth.Second |
                    ObsaVio.Backup.WeeksOfMonth.Third |
                    ObsaVio.Backup.WeeksOfMonth.Fourth |
                    ObsaVio.Backup.WeeksOfMonth.Last);

                hour = wt.Hour;
                min = wt.Minute;
            }

            if (job.Plan.Schedule.Trigger is ObsaVio.Backup.IMonthlyTrigger ||
                job.Plan.Schedule.Trigger is ObsaVio.Backup.IWeeklyTrigger)
            {
                // MaxValue marks "none found"; if the plan lists no days or weeks it stays, and
                // the tick check then always skips the job, since now is earlier.
                job.NextRunTime = DateTime.MaxValue;

                for (int monthIX = 1; monthIX <= 12; monthIX++)
                {
                    foreach (var weekOfMonth in planWeeksOfMonth)
                        foreach (var dayOfWeek in planDaysOfWeek)
                        {
                            var curDateTime = new DateTime(presentDT.Year, presentDT.Month, presentDT.Day, hour, min, 0).AddMonths(monthIX - 1).DayOfMonth(weekOfMonth, dayOfWeek);

                            // Equality counts, so at the 14:00 tick an occurrence at 14:00 today
                            // is chosen and runs.
                            if (curDateTime >= presentDT)

                                if (curDateTime < job.NextRunTime)
                                {
                                    // Rebuilt from its date with the trigger time and zero
                                    // seconds.
                                    job.NextRunTime = new DateTime(curDateTime.Year, curDateTime.Month, curDateTime.Day, hour, min, 0);
                                }
                        }
                }
            }

            // Runs after NextRunTime is set, because the missed-run scan compares against it.
            if (job.Plan.LastBackup.HasValue)
            {
                //Previous execution was in the past, this may be a scheduled that was missed
                this.CalculateLastMissedRT(job);
            }
        }

        private List<DayOfWeek> GetPlannedDaysOfWeek(ObsaVio.Backup.DaysOfWeek planDOW)
        {
            var planDaysOfWeek = new List<DayOfWeek>();
            // Enum.GetValues yields each defined member, and HasFlag picks those set in the plan's
            // mask; members not named in the switch add nothing.
            foreach (ObsaVio.Backup.DaysOfWeek checkDOW in Enum.GetValues(typeof(ObsaVio.Backup.DaysOfWeek)))
                if (planDOW.HasFlag(checkDOW))
                {
                    switch (checkDOW)
                    {
                        case ObsaVio.Backup.DaysOfWeek.Sunday:
                            planDaysOfWeek.Add(DayOfWeek.Sunday); break;
                        case ObsaVio.Backup.DaysOfWeek.Monday:
                            planDaysOfWeek.Add(DayOfWeek.Monday); break;
                        case ObsaVio.Backup.DaysOfWeek.Tuesday:
                            planDaysOfWeek.Add(DayOfWeek.Tuesday); break;
                        case ObsaVio.Backup.DaysOfWeek.Wednesday:
                            planDaysOfWeek.Add(DayOfWeek.Wednesday); break;
                        case ObsaVio.Backup.DaysOfWeek.Thursday:
                            planDaysOfWeek.Add(DayOfWeek.Thursday); break;
                        case ObsaVio.Backup.DaysOfWeek.Friday:
                            planDaysOfWeek.Add(DayOfWeek.Friday); break;
                        case ObsaVio.Backup.DaysOfWeek.Saturday:
                            planDaysOfWeek.Add(DayOfWeek.Saturday); break;
                        default:
                            break;
                    }
                }

            return planDaysOfWeek;
        }

        private List<WeekOfMonth> GetPlannedWeeksOfMonth(ObsaVio.Backup.WeeksOfMonth planWOM)
        {
            var planWeeksOfMonth = new List<WeekOfMonth>();
            foreach (ObsaVio.Backup.WeeksOfMonth checkWOM in Enum.GetValues(typeof(ObsaVio.Backup.WeeksOfMonth)))
                if (planWOM.HasFlag(checkWOM))
                {
                    switch (checkWOM)
                    {
                        case ObsaVio.Backup.WeeksOfMonth.Every:
                            // Every adds no entry; continue moves on to the next enum member.
                            continue;
                        case ObsaVio.Backup.WeeksOfMonth.First:
                            planWeeksOfMonth.Add(WeekOfMonth.First); break;
                        case ObsaVio.Backup.WeeksOfMonth.Second:
                            planWeeksOfMonth.Add(WeekOfMonth.Second); break;
                        case ObsaVio.Backup.WeeksOfMonth.Third:
                            planWeeksOfMonth.Add(WeekOfMonth.Third); break;
                        case ObsaVio.Backup.WeeksOfMonth.Fourth:
                            // Fourth maps to the local member spelled Forth.
                            planWeeksOfMonth.Add(WeekOfMonth.Forth); break;
                        case ObsaVio.Backup.WeeksOfMonth.Last:
                            planWeeksOfMonth.Add(WeekOfMonth.Last); break;
                        default:
                            break;
                    }
                }

            return planWeeksOfMonth;
        }

        /// <summary>
        /// Monthly and weekly triggers use the calendar scan and a daily trigger its time of day.
        /// A plan with no trigger takes the hourly path.
        /// </summary>
        public void CalculateNextRunTime(RepeatableJob job)
        {
            // The calendar path returns at once, and CalculateNextRT runs the missed-run check
            // itself when LastBackup has a value.
            if (job.Plan.Schedule.Trigger is ObsaVio.Backup.IMonthlyTrigger ||
                job.Plan.Schedule.Trigger is ObsaVio.Backup.IWeeklyTrigger)
            {
                this.CalculateNextRT(job); return;
            }
            else if (job.Plan.Schedule.Trigger is ObsaVio.Backup.IDailyTrigger)
            {
                this.CalculateNextDaily(job);
            }
            else
            {
                this.CalculateNextHourly(job);
            }
        }
    }
}
