/*
 * Maps drives, identified by a VID string and a PID string, to factories that each build a
 * ViewModel from the drive's model, a resource key for its name, and a front-facing image URI.
 * Every class exports itself under the same MEF contract with VID 1058 and its own PID as
 * metadata, so a consumer importing the contract can choose a factory by those strings, and MEF
 * metadata views let it read them before any factory is created. None of the 53 classes has
 * fields, so they share no state and their calls need no particular order. Only three things vary
 * between classes: the PID, one of six name keys and one of six picture file names.
 */
using System.ComponentModel.Composition;
using ObsaVio.DevicePlugin;

namespace ObsaVio.MyPassports
{
    /// <summary>
    /// Each class in this file is one MEF part, exported under the contract name
    /// "DeviceViewModelFactory" as IDeviceViewModelFactory. MEF composes a part only when both the
    /// name and the type match the import, so a misspelt contract name leaves the part unused
    /// without any error. The VID and PID metadata are plain strings. Leading zeros and letter case
    /// are part of the value, so "074A", "74A" and "074a" are three different strings. Adding a
    /// model means adding one class with its own PID string.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0746")]
    public class PID_0746 : IDeviceViewModelFactory
    {
        /// <summary>
        /// Builds a new ViewModel on every call. Nothing is cached, so two calls for the same drive
        /// give two separate objects. The model is passed to the base constructor unchanged, and
        /// this method does not check it for null.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            // The second argument is a resource key, not display text. The image URI binds to the
            // front parameter and is returned as DeviceImageFrontFacing. With three arguments the
            // first constructor is chosen, so DeviceImage and DeviceNameLine2 are both null for
            // this drive.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_MAC_30_144x144.png"));
        }
    }

    /// <summary>
    /// PID_0749's body matches PID_0746 character for character. Nine classes name
    /// MP_MAC_30_144x144.png: the eight 074x ones and PID_07A6. Each holds its own copy of that
    /// literal, so renaming the picture means editing all nine, and a missed one still compiles
    /// with the old file name.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0749")]
    public class PID_0749 : IDeviceViewModelFactory
    {
        /// <summary>
        /// The method makes no decision from the model, because the key and picture are constants
        /// of this class. Which factory is picked for a drive therefore decides everything the
        /// ViewModel gets except the model itself.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            // The picture is given by file name alone, and nothing in this file checks that the
            // name exists as a resource, so a typo here still compiles.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_MAC_30_144x144.png"));
        }
    }
    /// <summary>
    /// Every PID with a hex letter in this file writes it upper case, as 074A does here. A new
    /// class should use the same form so its string lines up with the rest.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "074A")]
    public class PID_074A : IDeviceViewModelFactory
    {
        /// <summary>
        /// Like every factory here, the method reads no field, so two threads calling it at once
        /// share nothing held by this class.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            // Worked case: a factory picked for PID 074A returns key GENERIC_DEVICE_MYPASSPORT
            // with MP_MAC_30_144x144.png. That is the same pair that 0746, 0747, 0748, 0749, 074B,
            // 074D and 074F return.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_MAC_30_144x144.png"));
        }
    }

    /// <summary>
    /// The classes are not sorted by PID: 0747 and 0748 come after 074A. Search the file for a PID
    /// string before adding a class for it, so the same value is not exported twice.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0747")]
    public class PID_0747 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            // The body is identical to its neighbours, so the PID metadata above the class is the
            // only thing that tells PID_0747 apart. When copying a class to add a model, both the
            // PID string and the class name must change, because two classes with one name in this
            // namespace will not compile.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_MAC_30_144x144.png"));
        }
    }
    /// <summary>
    /// PIDs are hexadecimal, so after 074B the next values are 074C, 074D, 074E and 074F. Only 074D
    /// and 074F have a class here, and 074C and 074E have none.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "074B")]
    public class PID_074B : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_MAC_30_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "074D")]
    public class PID_074D : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_MAC_30_144x144.png"));
        }
    }
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "074F")]
    public class PID_074F : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_MAC_30_144x144.png"));
        }
    }

    /// <summary>
    /// PID_0748 is the last of the 074x classes in file order but not the largest value, which is
    /// 074F. The run covers eight PIDs: 0746, 0747, 0748, 0749, 074A, 074B, 074D and 074F.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0748")]
    public class PID_0748 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_MAC_30_144x144.png"));
        }
    }


    /// <summary>
    /// From here to PID_07BA the factories keep the plain GENERIC_DEVICE_MYPASSPORT key but show
    /// My_Passport_144x144.png instead of the MP_MAC_30 picture.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07A2")]
    public class PID_07A2 : IDeviceViewModelFactory
    {
        /// <summary>
        /// This returns the same name key as the 074x factories, so anything resolved from
        /// GENERIC_DEVICE_MYPASSPORT is shared by both picture groups and by 8830 and 8835. A
        /// wording change under that key reaches all 28 classes that pass it.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07A3")]
    public class PID_07A3 : IDeviceViewModelFactory
    {
        /// <summary>
        /// The ViewModel is new on each call, so any reuse of one ViewModel per drive has to happen
        /// in the caller, not here.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    /// <summary>
    /// PID_07A1 is declared after 07A2 and 07A3. The 07Ax classes cover 07A1 through 07AE with no
    /// gaps, fourteen PIDs in all, but 07A1 and 07A5 sit out of numeric order in the file. Scanning
    /// by position is therefore not a reliable way to find where a value belongs.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07A1")]
    public class PID_07A1 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07A4")]
    public class PID_07A4 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    /// <summary>
    /// This factory uses the MP_MAC_30 picture, as the 074x factories do, while the other 07Ax
    /// factories around it use My_Passport_144x144.png. The name key is the same as theirs. A
    /// change of picture for the 07Ax group does not reach this class unless it is edited as well.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07A6")]
    public class PID_07A6 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_MAC_30_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07A5")]
    public class PID_07A5 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            // Worked case: PID 07A5 gives GENERIC_DEVICE_MYPASSPORT with My_Passport_144x144.png.
            // PID 07A6, declared just above, gives the same key with MP_MAC_30_144x144.png, so the
            // two neighbours differ only in their second literal.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07A7")]
    public class PID_07A7 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07A8")]
    public class PID_07A8 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07A9")]
    public class PID_07A9 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07AA")]
    public class PID_07AA : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07AB")]
    public class PID_07AB : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07AC")]
    public class PID_07AC : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07AD")]
    public class PID_07AD : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07AE")]
    public class PID_07AE : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    /// <summary>
    /// After 07AE the next class is 07B1, so 07AF and 07B0 have no factory here. The 07Bx part
    /// holds only 07B1, 07B4, 07B8 and 07BA, four of the seventeen 07Ax and 07Bx classes that show
    /// My_Passport_144x144.png.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07B1")]
    public class PID_07B1 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07B4")]
    public class PID_07B4 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07B8")]
    public class PID_07B8 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "07BA")]
    public class PID_07BA : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            // In file order this is the last factory to show My_Passport_144x144.png until
            // PID_8835, which pairs the same picture with the same key again.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    /// <summary>
    /// 0816, 0817, 0819, 0825, 0826, 0836 and 0846 all share the GENERIC_DEVICE_MYPASSPORT_AIR key
    /// and MP_Air_144x144.png. The gaps between these numbers have no factory in this file.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0817")]
    public class PID_0817 : IDeviceViewModelFactory
    {
        /// <summary>
        /// The Air factories differ from the plain ones in both arguments at once. A drive that
        /// matches an Air PID gets a name key and a picture that no other class here uses.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_AIR", UriExtension.ImageResource("MP_Air_144x144.png"));
        }
    }

    /// <summary>
    /// PID_0816 is declared after 0817, the only inversion in the Air group. The rest run 0819,
    /// 0825, 0826, 0836 and 0846 in rising order.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0816")]
    public class PID_0816 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_AIR", UriExtension.ImageResource("MP_Air_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0819")]
    public class PID_0819 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_AIR", UriExtension.ImageResource("MP_Air_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0825")]
    public class PID_0825 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            // Worked case: PID 0825 returns GENERIC_DEVICE_MYPASSPORT_AIR with MP_Air_144x144.png,
            // the same result as 0816. The eleven hex values 081A to 0824 between 0819 and 0825
            // have no factory.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_AIR", UriExtension.ImageResource("MP_Air_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0826")]
    public class PID_0826 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_AIR", UriExtension.ImageResource("MP_Air_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0836")]
    public class PID_0836 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_AIR", UriExtension.ImageResource("MP_Air_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "0846")]
    public class PID_0846 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            // PID_0846 is the highest of the Air PIDs. The step from 0836 to 0846 skips fifteen
            // hex values, and none of them has a class here.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_AIR", UriExtension.ImageResource("MP_Air_144x144.png"));
        }
    }

    /// <summary>
    /// Every factory from here to PID_260C uses the MP_Phantom picture, but the name key is split.
    /// GENERIC_DEVICE_MYPASSPORT_ULTRA_PHANTOM goes with 2605, 2606, 2609, 260D and 260E.
    /// GENERIC_DEVICE_MYPASSPORT_ULTRA_MAC_PHANTOM goes with 2607, 2608, 260A, 260B, 260C, 260F and
    /// 2610. The classes are not in PID order, so check the key of each class rather than going by
    /// its position.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "2605")]
    public class PID_2605 : IDeviceViewModelFactory
    {
        /// <summary>
        /// Worked case: PID 2605 returns GENERIC_DEVICE_MYPASSPORT_ULTRA_PHANTOM with
        /// MP_Phantom_144x144.png. PID 2607 returns the same picture under the _ULTRA_MAC_PHANTOM
        /// key, so for these drives the key is the only thing the factory varies.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "2606")]
    public class PID_2606 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "2607")]
    public class PID_2607 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_MAC_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "2608")]
    public class PID_2608 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_MAC_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    /// <summary>
    /// The Phantom PIDs 2605 to 2610 take in all twelve hex values in that span with no gaps, so
    /// any new PID in this range already has a class.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "2609")]
    public class PID_2609 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    /// <summary>
    /// 260B is declared before 260A, and both use the MAC_PHANTOM key. Putting them back in numeric
    /// order changes no result.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "260B")]
    public class PID_260B : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_MAC_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "260A")]
    public class PID_260A : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_MAC_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "260D")]
    public class PID_260D : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "260E")]
    public class PID_260E : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "260F")]
    public class PID_260F : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_MAC_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    /// <summary>
    /// The strings are hex, so 260F plus one is 2610. That makes 2610 the direct successor of 260F,
    /// and both return the MAC_PHANTOM key.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "2610")]
    public class PID_2610 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_MAC_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    /// <summary>
    /// PID_260C is last in file order although 260D through 2610 are higher values. The last class
    /// in the group is therefore not its largest PID.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "260C")]
    public class PID_260C : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA_MAC_PHANTOM", UriExtension.ImageResource("MP_Phantom_144x144.png"));
        }
    }

    /// <summary>
    /// 2611 and 261B are the only factories that use the GENERIC_DEVICE_MYPASSPORT_GO key and
    /// MP_Go_144x144.png.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "2611")]
    public class PID_2611 : IDeviceViewModelFactory
    {
        /// <summary>
        /// 2611 is one past 2610, the last Phantom PID, yet it returns a different key and picture.
        /// Adjacent PID values in this file do not imply the same result.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_GO", UriExtension.ImageResource("MP_Go_144x144.png"));
        }
    }

    /// <summary>
    /// The nine hex values 2612 to 261A between the two Go PIDs have no class in this file.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "261B")]
    public class PID_261B : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_GO", UriExtension.ImageResource("MP_Go_144x144.png"));
        }
    }

    /// <summary>
    /// This PID uses the plain GENERIC_DEVICE_MYPASSPORT key and the My_Passport picture, as 8830
    /// does. The 88xx factories around it use the ESSENTIAL_SE key and picture instead.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "8835")]
    public class PID_8835 : IDeviceViewModelFactory
    {
        /// <summary>
        /// This returns the same pair as the 07Ax factories. A key or picture change aimed at that
        /// group would have to decide separately whether 8830 and 8835 follow it.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    /// <summary>
    /// 8831, 8832, 8833 and 8834 share the GENERIC_DEVICE_MYPASSPORT_ESSENTIAL_SE key and
    /// MP_SE_144x144.png. 8830 and 8835 do not.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "8831")]
    public class PID_8831 : IDeviceViewModelFactory
    {
        /// <summary>
        /// Worked case: PID 8832 or 8833 reaches a body identical to this one and returns
        /// GENERIC_DEVICE_MYPASSPORT_ESSENTIAL_SE with MP_SE_144x144.png. PID 8830 or 8835 instead
        /// gets the plain key and My_Passport_144x144.png.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ESSENTIAL_SE", UriExtension.ImageResource("MP_SE_144x144.png"));
        }
    }

    /// <summary>
    /// 8833 is declared before 8832. With 8830 at the end of the file, the six 88xx classes appear
    /// in the order 8835, 8831, 8833, 8832, 8834, 8830.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "8833")]
    public class PID_8833 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ESSENTIAL_SE", UriExtension.ImageResource("MP_SE_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "8832")]
    public class PID_8832 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ESSENTIAL_SE", UriExtension.ImageResource("MP_SE_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "8834")]
    public class PID_8834 : IDeviceViewModelFactory
    {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ESSENTIAL_SE", UriExtension.ImageResource("MP_SE_144x144.png"));
        }
    }

    /// <summary>
    /// Same key and picture as PID_8835, not the ESSENTIAL_SE pair used by 8831 to 8834.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory))]
    [ExportMetadata("VID", "1058")]
    [ExportMetadata("PID", "8830")]
    public class PID_8830 : IDeviceViewModelFactory
    {
        /// <summary>
        /// 8830 and 8835 bracket the ESSENTIAL_SE PIDs, so the six contiguous values 8830 to 8835
        /// split into two results. The two ends get the plain pair, and the middle four get the SE
        /// pair.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model)
        {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }
}
