/*
 * Checks that PreferencesModel lists plans that were already saved, saves and selects a plan that
 * is added, and on Remove deletes the saved plan and selects the first plan left.
 */
using System.Linq;
using ObsaVio.Backup;
using ObsaVio.Backup.BackupServices;
using ObsaVio.BackupSettings.Models;
using Xunit;

namespace Backup.Tests
{
    /// <summary>
    /// The settings app's model of the user's plans.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void PreferencesModelListsAddsAndRemovesSavedPlans()
        {
            TestHome.SavePlan("prefsA", "GENERIC_DEVICE_MYPASSPORT");
            var model = new PreferencesModel();
            Assert.Contains(model.Plans, x => x.ID == "prefsA");

            var added = new BackupPlan { ID = "prefsB", Target = new BackupTarget { DeviceInfo = new DeviceInfo { Name = "GENERIC_DEVICE_MYPASSPORT_ULTRA" } } };
            model.Add(added);
            Assert.Same(added, model.SelectedPlan);
            Assert.Equal("GENERIC_DEVICE_MYPASSPORT_ULTRA", BackupPlanService.Load("prefsB").Target.DeviceInfo.Name);

            model.Remove();
            // Load returns null once the plan is no longer saved.
            Assert.Null(BackupPlanService.Load("prefsB"));
            Assert.DoesNotContain(added, model.Plans);
            // The selection falls back to the first remaining plan, or null if none remain.
            Assert.Same(model.Plans.FirstOrDefault(), model.SelectedPlan);
        }
    }
}
