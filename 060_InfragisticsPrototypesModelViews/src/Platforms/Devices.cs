/*
 * Gives static access to a replaceable device catalog. By default it holds a single generic
 * desktop device with id "none", four canvas sizes and the neutral target. Get, IsIOS and both
 * device lists always read whichever catalog SetCatalog installed last.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
    public static class Devices
    {
        #region Fields

        /// <summary>
        /// Building the default catalog calls Targets.Get, which runs the Targets class's own
        /// static setup first.
        /// </summary>
        private static DeviceCatalog _Devices = CreateDefaultDeviceCatalog();

        #endregion

        #region Properties

        public static IEnumerable<Device> AvailableDevices { get { return _Devices.AvailableDevices; } }
        public static IEnumerable<Device> IOSDevices { get { return _Devices.IOSDevices; } }

        private static DeviceCatalog Current { get { return _Devices; } }

        #endregion

        #region Methods

        public static bool IsIOS(string id)
        {
            // Linear scan of the iOS list using ordinal string equality. An id that is not in the
            // catalog gives false here, whereas Get throws for it.
            return IOSDevices.Any(device => device.Id == id);
        }

        public static Device Get(string id)
        {
            return Current.Get(id);
        }

        internal static void SetCatalog(DeviceCatalog devices)
        {
            _Devices = devices;
        }

        private static DeviceCatalog CreateDefaultDeviceCatalog()
        {
            var none = new Device
            {
                Id = "none",
                Name = SR.DeviceGeneric,
                DefaultFolderName = string.Empty,
                Kind = DeviceKind.Desktop,
                CanvasSizes =
                {
                    new Dimensions(640, 480),
                    new Dimensions(800, 600),
                    new Dimensions(1024, 768),
                    new Dimensions(1280, 1024),
                },
                Target = Targets.Get(TargetKind.Neutral),
                SupportsOrientation = false,
                ChromePropertiesOffsetLeft = 1,
            };

            var catalog = new DeviceCatalog();
            catalog.Add(none.Id, none);
            return catalog;
        }


        #endregion
    }
}
