/*
 * Base types for scheduler jobs. BaseJob carries the backup plan and a name. SingleExecutionJob
 * runs DoJob from ExecuteJob only while IsRepeatable is false. BackupNowJob's DoJob stamps the
 * plan's LastBackup with the current local time and writes progress to the console.
 */
using System;
using System.Timers;
using QuareTia.Scheduler;
using ObsaVio.Backup.BackupServices;

namespace QuareTia.Scheduler
{
    public abstract class BaseJob : IJob
    {
        public abstract void DoJob();
        public abstract void ExecuteJob();
        public abstract bool IsRepeatable
        {
            get;
        }

        /// <summary>
        /// Set only through the plan constructor; the parameterless one leaves it null.
        /// </summary>
        public ObsaVio.Backup.IBackupPlan Plan { get; private set; }

        public BaseJob()
        {
        }

        public BaseJob(ObsaVio.Backup.IBackupPlan plan) : this()
        {
            this.Plan = plan;
        }
        public virtual string Name { get; set; }
    }

    public abstract class SingleExecutionJob : BaseJob
    {
        public SingleExecutionJob()
            : base()
        {
        }

        public SingleExecutionJob(ObsaVio.Backup.IBackupPlan plan)
            : base(plan)
        {
        }

        public override bool IsRepeatable
        {
            get
            {
                return false;
            }
        }

        public override void ExecuteJob()
        {
            // With the false value given here and in BackupNowJob, this branch is not taken and
            // DoJob runs.
            if (IsRepeatable)
            {
                return;
            }

            this.DoJob();
        }
    }

    public class BackupNowJob : SingleExecutionJob
    {
        public BackupNowJob(ObsaVio.Backup.IBackupPlan plan)
            : base(plan)
        {
        }

        public override void DoJob()
        {
            Console.WriteLine("The job \"{0}\" executed", this.Name);
            if (!this.Plan.LastBackup.HasValue)
            {
                this.Plan.LastBackup = default(DateTime);
            }

            this.Plan.LastBackup = DateTime.Now;

            Console.WriteLine("The job \"{0}\" last executed on {1}", this.Name, this.Plan.LastBackup);
        }

        public override bool IsRepeatable
        {
            get
            {
                return false;
            }
        }

        public override string Name
        {
            // The getter always returns the fixed text; a value given to the setter is kept in the
            // base property but not read back here.
            get
            {
                return "Backup Now";
            }
            set
            {
                base.Name = value;
            }
        }
    }
}
