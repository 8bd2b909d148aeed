/*
 * Stores devices keyed by id and, separately, the ones flagged as iOS; Add fills both and returns
 * the catalog so calls can be chained.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
    internal class DeviceCatalog
    {
        public DeviceCatalog()
        {
            _devices = new Dictionary<string, Device>();
            _iOSDevices = new List<Device>();
        }
        public IEnumerable<Device> AvailableDevices
        {
            get 
            {
                return _devices.Values;
            }
        }

        public IEnumerable<Device> IOSDevices
        {
            get 
            {
                return _iOSDevices;
            }
        }

        /// <summary>
        /// The device's Id is overwritten first, so a duplicate id throws from Dictionary.Add after
        /// that change has already been made.
        /// </summary>
        public DeviceCatalog Add(string id, Device device, bool isIOS)
        {
            device.Id = id;
            _devices.Add(id, device);
            if (isIOS) _iOSDevices.Add(device);
            return this;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id.
        /// </summary>
        public Device Get(string id) { return _devices[id]; }
        private readonly Dictionary<string, Device> _devices;
        private readonly List<Device> _iOSDevices;
    }
}
