/*
 * Holds devices keyed by id, plus a separate list of only the iOS-family ones so callers can
 * enumerate them without filtering. Add stamps the id onto the device before storing it and
 * returns the catalog so calls can be chained.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
    internal class DeviceCatalog
    {
        #region Fields

        private readonly Dictionary<string, Device> _devices;
        private readonly List<Device> _iOSDevices;

        #endregion Fields

        #region Constructors

        public DeviceCatalog()
        {
            this._devices = new Dictionary<string, Device>();
            this._iOSDevices = new List<Device>();
        }

        #endregion Constructors

        #region Properties

        public IEnumerable<Device> AvailableDevices
        {
            get { return this._devices.Values; }
        }

        public IEnumerable<Device> IOSDevices
        {
            get { return this._iOSDevices; }
        }

        #endregion Properties

        #region Methods

        public DeviceCatalog Add(string id, Device device)
        {
            device.Id = id;
            // Dictionary.Add throws ArgumentException for an id already present, so in that case
            // the iOS list below is left untouched.
            this._devices.Add(id, device);

            if (device.DeviceFamily == DeviceFamily.iOS)
            {
                this._iOSDevices.Add(device);
            }

            return this;
        }

        public Device Get(string id)
        {
            // Throws KeyNotFoundException for an unknown id; it never returns null.
            return this._devices[id];
        }
        #endregion Methods
    }
}
