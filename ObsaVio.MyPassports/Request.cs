using System.ComponentModel.Composition;
using ObsaVio.DevicePlugin;

namespace ObsaVio.MyPassports {
    /// <summary>
    /// Each supported model is one MEF export under the contract name "DeviceViewModelFactory", and
    /// the host matches it by its VID and PID metadata, not by its class name. When a class is
    /// copied for a new model, its PID metadata must change too. Otherwise the new model stays
    /// unmatched and an existing PID ends up exported twice. Every entry in this file shares the
    /// same VID.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25AB")]
    public class PID_25AB : IDeviceViewModelFactory {
        /// <summary>
        /// A new ViewModel is built on every call, so each device model gets its own instance. The
        /// model is passed on as received, with no check here.
        /// </summary>
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            // This is the four-argument form, with the subtitle key between the name key and the
            // image. Where only one key string is given, the entry has no subtitle.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", "GENERIC_DEVICE_FOR_MAC", UriExtension.ImageResource("MP_forMac_144x144.png"));
        }
    }
    
	[Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "083C")]
    public class PID_083C : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            // 083C and 083E give the same name key and the same picture. 25AF uses the same name
            // key too, but adds "GENERIC_DEVICE_PRO" and a different picture, and those are what
            // set it apart on screen.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_WIRELESS", UriExtension.ImageResource("MP_Wireless_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "083E")]
    public class PID_083E : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_WIRELESS", UriExtension.ImageResource("MP_Wireless_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25AF")]
    public class PID_25AF : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_WIRELESS", "GENERIC_DEVICE_PRO", UriExtension.ImageResource("MP_Wireless2_Pro_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "2601")]
    public class PID_2601 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            // 2601 is the only entry that pairs an SSD name key with the "GENERIC_DEVICE_SSD"
            // subtitle. 25F3 has its own SSD name key and no subtitle.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_WIRELESS_SSD", "GENERIC_DEVICE_SSD", UriExtension.ImageResource("MP_Wireless_ssd_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25E1")]
    public class PID_25E1 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            // 25E1 through 25E8 all use the BlackBird picture and the plain name key. Only 25E3 to
            // 25E6 add the "GENERIC_DEVICE_FOR_MAC" subtitle, so that subtitle is the one visible
            // difference within this group.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_BlackBird_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25E2")]
    public class PID_25E2 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_BlackBird_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25E3")]
    public class PID_25E3 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            // "GENERIC_DEVICE_FOR_MAC" is also used by 25AB with a different picture. A change to
            // how these models are labelled has to be made in each class that uses it.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", "GENERIC_DEVICE_FOR_MAC", UriExtension.ImageResource("MP_BlackBird_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25E4")]
    public class PID_25E4 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", "GENERIC_DEVICE_FOR_MAC", UriExtension.ImageResource("MP_BlackBird_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25E5")]
    public class PID_25E5 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", "GENERIC_DEVICE_FOR_MAC", UriExtension.ImageResource("MP_BlackBird_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25E6")]
    public class PID_25E6 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", "GENERIC_DEVICE_FOR_MAC", UriExtension.ImageResource("MP_BlackBird_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25E7")]
    public class PID_25E7 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_BlackBird_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25E8")]
    public class PID_25E8 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("MP_BlackBird_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25E9")]
    public class PID_25E9 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            // 25E9 through 25EC give identical output but stay four separate exports, because each
            // export carries a single PID value.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA", UriExtension.ImageResource("MP_Eagle_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25EA")]
    public class PID_25EA : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA", UriExtension.ImageResource("MP_Eagle_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25EB")]
    public class PID_25EB : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA", UriExtension.ImageResource("MP_Eagle_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25EC")]
    public class PID_25EC : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ULTRA", UriExtension.ImageResource("MP_Eagle_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25F3")]
    public class PID_25F3 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_SSD", UriExtension.ImageResource("MP_Milan_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25FA")]
    public class PID_25FA : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            // The four easystore PIDs (25FA, 25FC, 2624, 2625) share one key and one picture. A
            // change to how easystore drives appear has to be repeated in all four classes.
            return new ViewModel(model, "GENERIC_DEVICE_easystore", UriExtension.ImageResource("easystore_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "25FC")]
    public class PID_25FC : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_easystore", UriExtension.ImageResource("easystore_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "2624")]
    public class PID_2624 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_easystore", UriExtension.ImageResource("easystore_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "2625")]
    public class PID_2625 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_easystore", UriExtension.ImageResource("easystore_144x144.png"));
        }
    }

    /// <summary>
    /// The metadata values are strings, so a leading zero is part of the value. Every PID here is
    /// written as four upper-case hex digits, for example "070A" rather than "70A".
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "070A")]
    public class PID_070A : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            // 070A, 070B and 070C share the same picture but have different name keys (plain,
            // ELITE, STUDIO), so the key alone tells them apart.
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "070B")]
    public class PID_070B : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_ELITE", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "070C")]
    public class PID_070C : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_STUDIO", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }
    
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "071A")]
    public class PID_071A : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }


    /// <summary>
    /// 071C repeats the STUDIO key and picture used by 070C. These are two PIDs shown as the same
    /// model.
    /// </summary>
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "071C")]
    public class PID_071C : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_STUDIO", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "0730")]
    public class PID_0730 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "0732")]
    public class PID_0732 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "0740")]
    public class PID_0740 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "0742")]
    public class PID_0742 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "074C")]
    public class PID_074C : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "074E")]
    public class PID_074E : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT_EDGE", UriExtension.ImageResource("MP_Air_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "0778")]
    public class PID_0778 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }
    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "077A")]
    public class PID_077A : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }

    [Export("DeviceViewModelFactory", typeof(IDeviceViewModelFactory)), ExportMetadata("VID", "1058"), ExportMetadata("PID", "07A0")]
    public class PID_07A0 : IDeviceViewModelFactory {
        public IDeviceViewModel CreateDeviceViewModel(IDeviceModel model) {
            return new ViewModel(model, "GENERIC_DEVICE_MYPASSPORT", UriExtension.ImageResource("My_Passport_144x144.png"));
        }
    }
}
