// Example: does a device host's part for the device plugin and no more. It composes the plugins beside
// it under the contract name "DeviceViewModelFactory", takes the factory whose VID and PID metadata
// are the two arguments, and prints the view model it creates for a drive.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using ObsaVio.DevicePlugin;

namespace DeviceHost
{
    class Program
    {
        class Drive : IDeviceModel
        {
        }

        [ImportMany("DeviceViewModelFactory")]
        public IEnumerable<Lazy<IDeviceViewModelFactory, IDictionary<string, object>>> Factories { get; private set; }

        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DeviceHost.exe <VID> <PID>");
                return 1;
            }

            var host = new Program();
            using (var container = new CompositionContainer(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory)))
            {
                container.ComposeParts(host);
                var factory = host.Factories.FirstOrDefault(x => Equals(x.Metadata["VID"], args[0]) && Equals(x.Metadata["PID"], args[1]));
                if (factory == null)
                {
                    Console.WriteLine("no view model for VID {0} PID {1}", args[0], args[1]);
                    return 2;
                }

                IDeviceViewModel viewModel = factory.Value.CreateDeviceViewModel(new Drive());
                Console.WriteLine("VID {0} PID {1}:", args[0], args[1]);
                Console.WriteLine("  DeviceName = {0}", viewModel.DeviceName);
                Console.WriteLine("  DeviceNameLine2 = {0}", viewModel.DeviceNameLine2);
                Console.WriteLine("  DeviceImageFrontFacing = {0}", viewModel.DeviceImageFrontFacing);
                Console.WriteLine("  DeviceImage = {0}", viewModel.DeviceImage);
                return 0;
            }
        }
    }
}
