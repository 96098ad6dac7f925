/*
 * Sets up the shared test environment and helpers. A module initializer points XDG_CONFIG_HOME at
 * a new temporary folder before any test runs, so saved plans, schedules and settings go there.
 * SavePlan writes a plan whose target sits under /media and whose second device name is fixed.
 * ModuleInitializerAttribute is declared here so the C# compiler recognizes it on frameworks whose
 * libraries lack it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using ObsaVio.Backup;
using ObsaVio.Backup.BackupServices;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Backup.Tests
{
    static class TestHome
    {
        /// <summary>
        /// Before any test runs, the user's application data folder becomes a fresh temporary one.
        /// </summary>
        [ModuleInitializer]
        internal static void Initialize()
        {
            string home = Path.Combine(Path.GetTempPath(), "backup-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        }

        /// <summary>
        /// Loads the service's strings as its Main does.
        /// </summary>
        internal static void LoadServiceLocale()
        {
            // LoadLocale is private and static, so it is found by reflection and invoked with no
            // target and no arguments. If it is renamed, GetMethod returns null and the Invoke
            // call throws.
            typeof(QuareTia.IQuareTia).Assembly.GetType("QuareTia.Program").GetMethod("LoadLocale", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        internal static BackupPlan SavePlan(string id, string device, DateTime? lastBackup = null, BackupTrigger trigger = null)
        {
            var plan = new BackupPlan
            {
                ID = id,
                LastBackup = lastBackup,
                Target = new BackupTarget { Path = "/media/" + id, DeviceInfo = new DeviceInfo { Name = device, Name2 = "GENERIC_DEVICE_FOR_MAC" } },
                Schedule = new BackupSchedule { Trigger = trigger }
            };
            BackupPlanService.Save(plan);
            return plan;
        }
    }
}
