/*
 * Runs one background thread that serves the command pipe in a loop. Each pass creates a fresh
 * inbound pipe instance, waits for one client and reads lines until the client closes. It then
 * passes the collected lines to PipeManager.Notify. Several servers can share the pipe name
 * because each instance allows up to PipeManager.numThreads instances. Stop sets a flag so the
 * loop ends after the current pass, and it disposes the current pipe.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace WDAppManager
{
    /// <summary>
    /// One server of the command pipe, named after the AppName setting. Each message is one
    /// connection that sends the command's parameters one per line; they go to PipeManager.Notify.
    /// </summary>
    public class PipeServer
    {
        private readonly int number;
        /// <summary>
        /// Marked volatile so the serving thread sees the flag that Stop sets from another thread.
        /// </summary>
        private volatile bool stopping;
        private NamedPipeServerStream pipe;

        public PipeServer(int number)
        {
            this.number = number;
        }

        public void Start()
        {
            new Thread(this.Serve) { IsBackground = true, Name = "PipeServer" + this.number }.Start();
        }

        public void Stop()
        {
            this.stopping = true;
            // Copied to a local because Serve replaces the field on every pass.
            var current = this.pipe;
            if (current != null)
            {
                current.Dispose();
            }
        }

        private void Serve()
        {
            while (!this.stopping)
            {
                try
                {
                    using (this.pipe = new NamedPipeServerStream(AppSettings.GetAppSetting("AppName"), PipeDirection.In, PipeManager.numThreads))
                    {
                        this.pipe.WaitForConnection();
                        var parameters = new List<string>();
                        using (var reader = new StreamReader(this.pipe))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                parameters.Add(line);
                            }
                        }
                        PipeManager.Notify(parameters.ToArray());
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions raised after Stop, such as those from the disposed pipe, are not
                    // logged.
                    if (!this.stopping)
                    {
                        Log.Logger.LogError("Pipe server " + this.number + " failed", "WDAppManager.PipeServer.Serve", ex);
                    }
                }
            }
        }
    }
}
