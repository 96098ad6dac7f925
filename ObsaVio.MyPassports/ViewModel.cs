/*
 * Holds fixed display data for a device view: a name, an optional second name line, and two image
 * URIs. All of it is set once in a constructor and returned unchanged by the overridden
 * properties, while the device model goes straight to the base constructor.
 */
using System;
using ObsaVio.DeviceViewModel;
using ObsaVio.DevicePlugin;

namespace ObsaVio.MyPassports
{
    public class ViewModel : DASViewModelBase
    {
        private readonly String _name;
        private readonly String _name2;
        private readonly Uri _front;
        private readonly Uri _image;

        /// <summary>
        /// This constructor leaves _name2 unset, so DeviceNameLine2 returns null.
        /// </summary>
        public ViewModel(IDeviceModel model, String name, Uri front, Uri image = null) : base(model)
        {
            _name = name;
            _front = front;
            _image = image;
        }

        public ViewModel(IDeviceModel model, String name, String name2 ,Uri front, Uri image = null)
            : base(model)
        {
            _name = name;
            _name2 = name2;
            _front = front;
            _image = image;
        }

        public override string DeviceName
        {
            get
            {
                return _name;
            }
        }


        public override string DeviceNameLine2
        {
            get
            {
                return _name2;
            }
        }

        public override Uri DeviceImageFrontFacing
        {
            get
            {
                return _front;
            }
        }


        /// <summary>
        /// Null when the caller omitted the optional image argument.
        /// </summary>
        public override Uri DeviceImage
        {
            get
            {
                return _image;
            }
        }

        
    }
}
