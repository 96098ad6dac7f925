// Stand-in for the maker's device plugin library (ObsaVio.DevicePlugin, ObsaVio.DeviceViewModel): the
// contracts between a device host and the plugins that describe its drives.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using ObsaVio.DevicePlugin;

namespace ObsaVio.DevicePlugin
{
    /// <summary>
    /// A drive the device host found.
    /// </summary>
    public interface IDeviceModel
    {
    }

    public interface IDeviceViewModel
    {
        string DeviceName { get; }
        string DeviceNameLine2 { get; }
        Uri DeviceImageFrontFacing { get; }
        Uri DeviceImage { get; }
    }

    /// <summary>
    /// Exported under the contract name "DeviceViewModelFactory" with "VID" and "PID" metadata.
    /// </summary>
    public interface IDeviceViewModelFactory
    {
        IDeviceViewModel CreateDeviceViewModel(IDeviceModel model);
    }

    public static class UriExtension
    {
        static UriExtension()
        {
            // WPF registers the pack scheme when it loads; without WPF it is registered here.
            if (!UriParser.IsKnownScheme("pack"))
            {
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            }
        }

        /// <summary>
        /// The pack URI of an image in the "Images" folder of the calling plugin's resources.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Uri ImageResource(string name)
        {
            return new Uri(string.Format("pack://application:,,,/{0};component/Images/{1}", Assembly.GetCallingAssembly().GetName().Name, name));
        }
    }
}

namespace ObsaVio.DeviceViewModel
{
    /// <summary>
    /// The base of a plugin's view model of a drive.
    /// </summary>
    public abstract class DASViewModelBase : IDeviceViewModel
    {
        protected DASViewModelBase(IDeviceModel model)
        {
        }

        public abstract string DeviceName { get; }
        public abstract string DeviceNameLine2 { get; }
        public abstract Uri DeviceImageFrontFacing { get; }
        public abstract Uri DeviceImage { get; }
    }
}
