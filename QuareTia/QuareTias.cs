using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace QuareTia
{
    /// <summary>
    /// Represents the backup services.
    /// </summary>
    class QuareTias : IDisposable
    {
        private ServiceHost BackupHost;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuareTias"/> class.
        /// </summary>
        public QuareTias()
        {
            var smb = new ServiceMetadataBehavior();
            smb.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;

            var windowsIdentity = WindowsIdentity.GetCurrent();
            // Hyphens, other non-word characters and underscores are removed from the user SID so
            // it fits in one path segment. For example, "S-1-5-21" becomes "S1521".
            var sidPostfix = Regex.Replace(windowsIdentity.User.ToString(), @"\W|_", "");

            var baseAddress = new Uri("net.pipe://localhost/www.norvenor.backup/");

            // Each user's endpoints sit under the shared base address in a segment made from their
            // SID, so instances run by different users don't share a pipe address.
            var endPoint = new Uri(string.Format("net.pipe://localhost/www.norvenor.backup/{0}/backupservice/", sidPostfix));
            var mexEndPoint = new Uri(string.Format("net.pipe://localhost/www.norvenor.backup/{0}/backupserviceMEX/", sidPostfix));

            BackupHost = new ServiceHost(typeof(QuareTia), baseAddress);
            BackupHost.AddServiceEndpoint(typeof(IQuareTia), new NetNamedPipeBinding(), endPoint);
            // With a zero close timeout, Close allows no time for calls still in progress. Dispose
            // catches and logs anything Close throws.
            BackupHost.CloseTimeout = TimeSpan.FromSeconds(0);
            BackupHost.Description.Behaviors.Add(smb);
            BackupHost.AddServiceEndpoint("IMetadataExchange", MetadataExchangeBindings.CreateMexNamedPipeBinding(), mexEndPoint);
            Console.WriteLine("backup service endpoint:{0}{1}", Environment.NewLine, endPoint);
            Console.WriteLine("backup service metadata exchange endpont:{0}{1}", Environment.NewLine, mexEndPoint);
            // Opening happens in the constructor, so creating this object starts serving requests.
            // A failure to open throws out of the constructor.
            BackupHost.Open();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="QuareTias"/> class.
        /// </summary>
        ~QuareTias()
        {
            this.Dispose(false);
        }

        protected bool Disposed { get; set; }

        /// <summary>
        /// Cleans up all resources associated with this object.
        /// </summary>
        /// <param name="disposing">Indicates whether user code is calling this method.  Will be <c>true</c> if user code is calling this method.</param>
        protected void Dispose(bool disposing)
        {
            // Repeated calls do nothing once Disposed is set.
            if (!this.Disposed)
            {
                if (BackupHost != null)
                {
                    try
                    {
                        BackupHost.Close();
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(e.Message);
                    }
                    finally
                    {
                        // The reference is cleared even when Close throws, so a later call never
                        // tries to close the host again.
                        BackupHost = null;
                    }
                }
            }

            this.Disposed = true;
        }

        #region IDisposable Members

        /// <summary>
        /// Cleans up all resources associated with this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // After an explicit Dispose the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
