/*
 * Starts and stops a fixed pair of PipeServer instances and passes received parameters on to the
 * model. Notify logs the parameters, then forwards them to
 * Model.Instance.RouteExternalNotification under a static lock so only one notification is routed
 * at a time; exceptions from routing are logged, not rethrown.
 */
using System;

namespace WDAppManager
{
    /// <summary>
    /// Command pipe for WDAppManager
    /// </summary>
    public class PipeManager
    {
        public const int numThreads = 2;

        private volatile PipeServer[] servers;

        /// <summary>
        /// Static and incremented per server, so ids keep rising across Start calls and instances:
        /// a first Start gives 0 and 1, a second gives 2 and 3.
        /// </summary>
        public static int serversCreated = 0;

        public PipeManager()
        {
            this.servers = new PipeServer[numThreads];
        }

        public void Start()
        {
            Log.Logger.Log("Starting pipe servers", "WDAppManager.PipeManager.Start");

            for (var i = 0; i < numThreads; i++)
            {
                servers[i] = new PipeServer(serversCreated++);
                servers[i].Start();
            }
        }

        public void Stop()
        {
            Log.Logger.Log("Stopping pipe servers", "WDAppManager.PipeManager.Stop");

            for (var i = 0; i < numThreads; i++)
            {
                // Slots never started are skipped, so Stop before Start only logs.
                if (servers[i] != null)
                {
                    servers[i].Stop();
                }
            }
        }

        static object notifyLock = new object();

        public static void Notify(string[] parameters)
        {

            string debugLog = String.Empty;
            // Each parameter is followed by a space, e.g. {"a","b"} logs "a b ".
            foreach (var parameter in parameters)
            {
                debugLog += parameter + " ";
            }
            Log.Logger.Log("parameters=" + debugLog, "WDAppManager.PipeManager.Notify");


            // The lock is static, so calls from both server threads are serialized.
            lock (notifyLock)
            {
                try
                {

                    Model.Instance.RouteExternalNotification(parameters);

                }
                catch (Exception ex)
                {
                    Log.Logger.LogError("threw exception", "WDAppManager.PipeManager.Notify", ex);
                }
            }
        }
    }
}
