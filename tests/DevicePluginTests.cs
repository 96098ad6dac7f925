/*
 * Tests the device plugin by loading its assembly into a MEF CompositionContainer. Every
 * IDeviceViewModelFactory exported under the contract name DeviceViewModelFactory is pulled out,
 * with each export's metadata as a dictionary. A factory is picked by its PID metadata and asked
 * for a view model for an empty device model, whose name keys and image URIs are then checked. The
 * last test also reads the assembly's embedded resources to prove that every factory's image is
 * shipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using ObsaVio.DevicePlugin;
using Xunit;

namespace Backup.Tests
{
    /// <summary>
    /// The device plugin, composed under its contract name as a device host composes it.
    /// </summary>
    public class DevicePluginTests
    {
        /// <summary>
        /// Implements IDeviceModel with no members, so the names and images checked below depend
        /// only on which factory is chosen.
        /// </summary>
        private class Drive : IDeviceModel
        {
        }

        private static IEnumerable<Lazy<IDeviceViewModelFactory, IDictionary<string, object>>> Factories()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(ObsaVio.MyPassports.ViewModel).Assembly));
            return container.GetExports<IDeviceViewModelFactory, IDictionary<string, object>>("DeviceViewModelFactory").ToList();
        }

        private static IDeviceViewModel ViewModelFor(string pid)
        {
            // Single throws when no factory, or more than one, declares the PID, so a duplicated
            // product ID fails the test. Equals compares the boxed metadata value with the string.
            return Factories().Single(x => Equals(x.Metadata["PID"], pid)).Value.CreateDeviceViewModel(new Drive());
        }

        [Fact]
        public void DriveWithASubtitleGetsBothKeysAndItsImage()
        {
            IDeviceViewModel viewModel = ViewModelFor("25AB");
            Assert.Equal("GENERIC_DEVICE_MYPASSPORT", viewModel.DeviceName);
            Assert.Equal("GENERIC_DEVICE_FOR_MAC", viewModel.DeviceNameLine2);
            Assert.Equal(new Uri("pack://application:,,,/ObsaVio.MyPassports;component/Images/MP_forMac_144x144.png"), viewModel.DeviceImageFrontFacing);
            Assert.Null(viewModel.DeviceImage);
        }

        [Fact]
        public void DriveWithoutASubtitleGetsItsNameKeyAndImage()
        {
            IDeviceViewModel viewModel = ViewModelFor("0746");
            Assert.Equal("GENERIC_DEVICE_MYPASSPORT", viewModel.DeviceName);
            Assert.Null(viewModel.DeviceNameLine2);
            Assert.EndsWith("/Images/MP_MAC_30_144x144.png", viewModel.DeviceImageFrontFacing.ToString());
        }

        [Fact]
        public void EveryExportCarriesTheVendorAFourDigitProductIDAndAShippedImage()
        {
            var assembly = typeof(ObsaVio.MyPassports.ViewModel).Assembly;
            var images = new HashSet<string>();
            // The lookup below uses "images/" plus the lower-cased file name, so the keys read
            // from this resource stream are expected in that lower-case form.
            using (var resources = new ResourceReader(assembly.GetManifestResourceStream("ObsaVio.MyPassports.g.resources")))
            {
                foreach (DictionaryEntry entry in resources)
                    images.Add((string)entry.Key);
            }

            var factories = Factories();
            Assert.True(factories.Count() > 80);
            Assert.All(factories, x =>
            {
                Assert.Equal("1058", x.Metadata["VID"]);
                // The PID must be exactly four upper-case hex digits: 25AB and 0746 pass, while
                // 25ab or 746 fail.
                Assert.Matches(new Regex("^[0-9A-F]{4}$"), (string)x.Metadata["PID"]);
                Uri image = x.Value.CreateDeviceViewModel(new Drive()).DeviceImageFrontFacing;
                // For example, a front image URI ending in MP_forMac_144x144.png must appear as
                // images/mp_formac_144x144.png.
                Assert.Contains("images/" + image.Segments.Last().ToLowerInvariant(), images);
            });
        }
    }
}
