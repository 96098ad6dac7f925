namespace QuareTia.Scheduler
{
    public interface IJob
    {
        /// <summary>
        /// this is a meth to exec a job, including
        ///  A. is the plan dirty such that it should be really exec?
        ///  B. determine the timing for remote & scheduled backup
        /// 
        /// If we want to trigger a backup manually, then we can use
        /// DoJob() instead
        /// </summary>
        void ExecuteJob();

        /// <summary>
        /// call this method directly, if you want to trigger backup
        /// manually,
        /// </summary>
        void DoJob();

        /// <summary>
        /// Settable, so callers must not rely on a job keeping the name it was created with.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Read-only, so whether a job repeats is fixed by its implementation, not by callers.
        /// </summary>
        bool IsRepeatable { get; }
    }
}
