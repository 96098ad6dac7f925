/*
 * Tests the backup plugin's parts: the byte formatter, the tray menu exported through MEF, Start
 * when no service is running, the client's paths and in-progress check, and the client's copy of
 * the service contract. The contract test loads both contracts with WCF's ContractDescription and
 * matches their operations by request action. A client call fails the test if no service operation
 * matches it, if the one-way flags differ, or if it sends a parameter the service does not know.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel.Description;
using System.Threading;
using ObsaVio.Backup.BackupServices;
using ObsaVio.BackupPlugin;
using ObsaVio.BackupPlugin.Models;
using WDMenu.Factories;
using WDMenu.Functions;
using Xunit;

namespace Backup.Tests
{
    /// <summary>
    /// The backup plugin, composed from its assembly as the app manager composes it.
    /// </summary>
    public class PluginTests
    {
        [Fact]
        public void BytesAreShownInTheLargestUnitBelowThem()
        {
            // The expected strings use '.' as the decimal separator, so the thread's culture is
            // fixed to invariant first.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("1023 bytes", BytesToString.TotalString(1023, "#.##"));
            // 1023 stays in bytes because it is below 1024; 1024 becomes 1 KB, and the "#.##"
            // format drops trailing zeros, giving "1" rather than "1.00".
            Assert.Equal("1 KB", BytesToString.TotalString(1024, "#.##"));
            // 1536 / 1024 = 1.5, shown as "1.5 KB".
            Assert.Equal("1.5 KB", BytesToString.TotalString(1536, "#.##"));
            Assert.Equal("1 MB", BytesToString.TotalString(1048576, "#.##"));
            Assert.Equal("1 GB", BytesToString.TotalString(1073741824, "#.##"));
            Assert.Equal("1 TB", BytesToString.TotalString(1099511627776, "#.##"));
        }

        [Fact]
        public void BytesAreShownInAGivenUnit()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("1024 KB", BytesToString.TotalString(1048576, BytesToString.SizeType.KB, "#"));
            // 536870912 / 1024^3 = 0.5, and the "0.#" format keeps the leading zero.
            Assert.Equal("0.5 GB", BytesToString.TotalString(536870912, BytesToString.SizeType.GB, "0.#"));
            Assert.Equal("5 bytes", BytesToString.TotalString(5, BytesToString.SizeType.Bytes, "#"));
            // With the undefined unit value 99, the test expects 2048 to come out as "2 KB", the
            // same result the largest-unit rule gives.
            Assert.Equal("2 KB", BytesToString.TotalString(2048, (BytesToString.SizeType)99, "#"));
        }

        [Fact]
        public void MenuHasItsFixedItemsAndTenHiddenPlanSlots()
        {
            using (var container = new CompositionContainer(new AssemblyCatalog(typeof(BackUpMenu).Assembly)))
            {
                IWDMenu menu = container.GetExportedValues<IWDMenu>().Single();
                var items = menu.MenuItems.ToList();

                // Each of the ten separators is tied to a MenuStatus2 through its Tag.
                Assert.Equal(10, items.OfType<MenuStatus2>().Count(x => !x.IsVisible && x.Tag == null));
                Assert.Equal(10, items.OfType<IMenuSeparator>().Count(x => x.Tag is MenuStatus2));
                // Assert.Equal compares the sequences element by element, so the order of the
                // visible options matters as well as their texts.
                Assert.Equal(new[] { "Configure Backup...", "Restore...", "Preferences...", "Learning Center" },
                    items.OfType<IMenuOption>().Where(x => x.IsVisible).Select(x => x.Text));
                Assert.Equal(new[] { "Pause Backups", "Resume Backups", "Update Software..." },
                    items.OfType<IMenuOption>().Where(x => !x.IsVisible && !(x is MenuStatus2)).Select(x => x.Text));
                Assert.Equal("-launchbackupdefault", menu.LaunchCommandArgument);
            }
        }

        [Fact]
        public void StartWhileTheHostRelaunchesTheServiceStartsNoSecondHost()
        {
            // No service beside the test: the host's every launch fails and it launches again.
            var plugin = new BackUpPlugin();
            plugin.Start();
            // The one-second wait lets the first Start's host get into its failing launch loop
            // before Start is called again.
            Thread.Sleep(1000);
            var second = Stopwatch.StartNew();
            plugin.Start();
            // The second Start must return within a second; waiting for the service, which never
            // comes up here, would take longer.
            Assert.True(second.ElapsedMilliseconds < 1000, "a second host waited for the service");
            plugin.Stop();
        }

        [Fact]
        public void ClientStorePathsAreTheServicesFolderAndTheUsersStore()
        {
            var client = new BackupPlanClient();
            TestHome.SavePlan("clientpath", "GENERIC_DEVICE_MYPASSPORT");
            // SavePlan writes through BackupPlanService, so finding the file under client.PlanPath
            // shows the client looks in the folder the service saves to, with the ".backup_plan"
            // extension.
            Assert.True(File.Exists(Path.Combine(client.PlanPath, "clientpath.backup_plan")));
            // UserStore is "WD Backup.swstor" joined with the user name with any '/' removed,
            // ending in a separator; a user named test gives WD Backup.swstor/test/ on Linux.
            Assert.Equal(Path.Combine("WD Backup.swstor", Environment.UserName.Replace("/", "")) + Path.DirectorySeparatorChar, client.UserStore);
        }

        [Fact]
        public void ClientIsInProgressFollowsTheServicesPlanEvent()
        {
            var client = new BackupPlanClient();
            Assert.False(client.IsInProgress("clientplan"));
            // The event is created already signalled under "WDBackupplan" plus the plan ID. The
            // client reports true from that named event alone, and the check ends when the event
            // is disposed.
            using (var running = new EventWaitHandle(true, EventResetMode.ManualReset, "WDBackupplanclientplan"))
            {
                Assert.True(client.IsInProgress("clientplan"));
            }
        }

        [Fact]
        public void ClientContractMeetsTheServiceContractOnEveryCall()
        {
            ContractDescription service = ContractDescription.GetContract(typeof(QuareTia.IQuareTia));
            ContractDescription client = ContractDescription.GetContract(typeof(ObsaVio.BackupPlugin.IQuareTia));
            foreach (OperationDescription call in client.Operations)
            {
                // Operations are paired by the Action of their request message, not by method
                // name. SingleOrDefault throws if two service operations share an action.
                OperationDescription answer = service.Operations.SingleOrDefault(x => x.Messages[0].Action == call.Messages[0].Action);
                Assert.True(answer != null, call.Messages[0].Action);
                Assert.Equal(call.IsOneWay, answer.IsOneWay);
                // The client's request parts must be a subset of the service's, so the client may
                // send fewer parameters but never one the service lacks.
                Assert.Subset(Elements(answer.Messages[0]), Elements(call.Messages[0]));
                if (!call.IsOneWay)
                    Assert.Equal(Elements(answer.Messages[1]), Elements(call.Messages[1]));
            }
        }

        /// <summary>
        /// Gathers a message's body part names, plus the return value's name when the return type
        /// is not void. Matching on these names means a renamed out parameter or result breaks the
        /// test.
        /// </summary>
        private static HashSet<string> Elements(MessageDescription message)
        {
            var names = new HashSet<string>(message.Body.Parts.Select(x => x.Name));
            if (message.Body.ReturnValue != null && message.Body.ReturnValue.Type != typeof(void))
                names.Add(message.Body.ReturnValue.Name);
            return names;
        }
    }
}
