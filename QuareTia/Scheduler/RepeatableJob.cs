/*
 * Job for one backup plan, run by the schedule manager. Its name is the plan ID, and ExecuteJob
 * calls DoJob whatever IsRepeatable returns. DoJob asks BackupPlanService to back up the plan at
 * once. NextRunTime and LastRunTime are plain fields that ScheduleManager fills in.
 */
using System;
using System.Timers;
using QuareTia.Scheduler;
using ObsaVio.Backup.BackupServices;

namespace QuareTia.Scheduler
{
    public class RepeatableJob: BaseJob
    {
        DateTime _nextRunTime;
        DateTime _lastRunTime;

        public RepeatableJob(ObsaVio.Backup.IBackupPlan plan)
            : base(plan)
        {
            // Goes through the overridden Name, so the ID lands in _name.
            this.Name = plan.ID;
        }

        /// <summary>
        /// Timer-signature handler that forwards to ExecuteJob.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            this.ExecuteJob();
        }

        public override void ExecuteJob()
        {
            if (IsRepeatable)
            {
                DoJob();
                return;
            }

            this.DoJob();
        }

        public override void DoJob()
        {
            try
            {
                // Exceptions are written as message only, without the stack, and not rethrown, so
                // the scheduler task that calls this finishes normally.
                BackupPlanService.BackupNow(this.Plan);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
        }

        bool _inProgress;
        public bool InProgress
        {
            get { return _inProgress; }
            set { _inProgress = value; }
        }

        string _name;
        public override string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        public DateTime NextRunTime
        {
            get
            {
                return this._nextRunTime;
            }
            set
            {
                this._nextRunTime = value;
            }
        }


        public DateTime LastRunTime
        {
            get
            {
                return this._lastRunTime;
            }
            set
            {
                this._lastRunTime = value;
            }
        }

        public override bool IsRepeatable
        {
            get
            {
                return true;
            }
        }
    }
}
