/*
 * Exposes one process-wide device catalog through static members; each call reads the current
 * catalog, which starts as a default holding a single generic desktop device and can be swapped by
 * SetCatalog.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
    public static class Devices
    {
        public static IEnumerable<Device> AvailableDevices
        {
            get 
            {
                return _Devices.AvailableDevices;
            }
        }

        public static IEnumerable<Device> IOSDevices
        {
            get
            {
                return _Devices.IOSDevices;
            }
        }

        /// <summary>
        /// Linear scan of the iOS list; with the default catalog that list is empty, so every id
        /// gives false until another catalog is set.
        /// </summary>
        public static bool IsIOS(string id)
        {
            return IOSDevices.Any(device => device.Id == id);
        }

        public static Device Get(string id) { return Current.Get(id); }

        #region Implementation

        private static DeviceCatalog Current { get { return _Devices; } }

        /// <summary>
        /// Enumerations fetched before the swap keep reading the previous catalog's collections.
        /// </summary>
        internal static void SetCatalog(DeviceCatalog devices) { _Devices = devices; }

        /// <summary>
        /// The generic device is registered under the id it already carries, as a non-iOS entry.
        /// </summary>
        private static DeviceCatalog CreateDefaultDeviceCatalog()
        {
            Device genericDevice = new Device
            {
                Id = "none",
                Name = SR.DeviceGeneric,
                DefaultFolderName = string.Empty,
                Kind = DeviceKind.Desktop,
                CanvasSizes = 
                {
                    new Model.Primitives.Dimensions(640, 480),
                    new Model.Primitives.Dimensions(800, 600),
                    new Model.Primitives.Dimensions(1024, 768),
                    new Model.Primitives.Dimensions(1280, 1024)
                },
                Target = Targets.Get(TargetKind.Neutral),
                SupportsOrientation = false,
                ChromePropertiesOffsetLeft = 1
            };

            DeviceCatalog result = new DeviceCatalog();
            result.Add(genericDevice.Id, genericDevice, false);

            return result;
        }

        /// <summary>
        /// Built during static initialisation, so Get("none") works before any SetCatalog call.
        /// </summary>
        private static DeviceCatalog _Devices = CreateDefaultDeviceCatalog();

        #endregion
    }
}
