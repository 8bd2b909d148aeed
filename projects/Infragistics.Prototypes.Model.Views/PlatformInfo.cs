using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// Information about the available platforms.
	/// </summary>
	public class PlatformInfo
	{
		/// <summary>
		/// We'll try to list all platform devices, but some are only supported on Public and Enterprise activations.
		/// </summary>
		public IEnumerable<Device> TabletDevices { get { return Devices.AvailableDevices.Where(d => d.Kind == DeviceKind.Tablet); } }

		/// <summary>
		/// We'll try to list all platform devices, but some are only supported on Public and Enterprise activations.
		/// </summary>
		public IEnumerable<Device> DesktopDevices { get { return Devices.AvailableDevices.Where(d => d.Kind == DeviceKind.Desktop); } }

		/// <summary>
		/// We'll try to list all platform devices, but some are only supported on Public and Enterprise activations.
		/// </summary>
		public IEnumerable<Device> PhoneDevices { get { return Devices.AvailableDevices.Where(d => d.Kind == DeviceKind.Phone); } }

		/// <summary>
		/// Devices that are avaible w/ the currently activation.
		/// </summary>
		public IEnumerable<Device> EnabledDevices { get { return Devices.AvailableDevices.Where(d => Features.SupportsDevice(d.Id)); } }
		
		/// <summary>
		/// The default device.
		/// </summary>
		public Device DefaultDevice { get { return Devices.Get("none"); } }

		/// <summary>
		/// Gets the supported viewports for a specified orientation.
		/// </summary>
		/// <param name="device">The device.</param>
		/// <param name="orientation">The orientation</param>
		/// <returns>An IEnumerable of Dimensions that supported the specific orientation.</returns>
		public IEnumerable<Dimensions> GetAvailableViewports(Device device, DeviceOrientation orientation)
		{
			if (orientation == DeviceOrientation.Portrait)
				return device.PortaitViewports;

			if (orientation == DeviceOrientation.Landscape)
				return device.LandscapeViewports;

			// Any orientation other than Portrait or Landscape gets every viewport.
			return device.Viewports;
		}

		/// <summary>
		/// Gets the device configuration that matches the deviceFamily and has 
		/// the smallest viewport, but wider than the minWidth and prereferably
		/// smaller than the maxSuggestedWidth. If all the viewports are larger than the maxSuggestedWidth
		/// it will return the the first one that is larger than the minWidth.
		/// </summary>
		/// <param name="deviceFamily">The device family we're looking for.</param>
		/// <param name="minWidth">The minimum width.</param>
		/// <param name="maxSuggestedWidth">The maximum width which is preffered, but not a guarantee.</param>
		public PlatformInfo.DeviceConfiguration GetClosestDeviceConfiguration(DeviceFamily deviceFamily, int minWidth, int maxSuggestedWidth = int.MaxValue)
		{
			// Stays null, and is returned as null, when no enabled device of the family has a
			// viewport at least minWidth wide.
			PlatformInfo.DeviceConfiguration firstConfiguration = null;
			// get the devices with their viewports, sorted by the width of their smallest viewport
			var deviceViewports = EnabledDevices
				.Where(d => d.DeviceFamily == deviceFamily)
				.Select(d => new { Device = d, Viewports = GetViewportsForOrientation(d) })
				.OrderBy(e => e.Viewports.Select(v => v.Item2.Width).FirstOrDefault());

			foreach (var deviceViewport in deviceViewports)
			{
				foreach (var viewportDimension in deviceViewport.Viewports)
				{
					// filter out viewports that are too small
					var orientation = viewportDimension.Item1;
					var viewport = viewportDimension.Item2;
					// A width equal to minWidth is accepted.
					if (viewport.Width < minWidth)
						continue;

					var configuration = new PlatformInfo.DeviceConfiguration(deviceViewport.Device, orientation, viewport);

					// -1 turns off the early return, so the result is the first viewport at least
					// minWidth wide. Otherwise the first viewport strictly narrower than
					// maxSuggestedWidth wins; one exactly equal to it does not. Example: minWidth
					// 400, maxSuggestedWidth 800, device widths [320, 568] then [768, 1024]: 320
					// is skipped and 568 is returned.
					if (maxSuggestedWidth != -1 && viewport.Width < maxSuggestedWidth)
						return configuration;

					// The fallback is the first wide-enough viewport in device order. Devices are
					// ordered by their smallest viewport, not by this one.
					if (firstConfiguration == null)
						firstConfiguration = configuration;
				}
			}

			return firstConfiguration;
		}

		/// <summary>
		/// Gets the different viewports for the available orientations, sorted from smallest to largest viewport size.
		/// </summary>
		/// <param name="device">The device.</param>
		/// <returns>The different viewports for the available orientations, sorted from smallest to largest viewport size.</returns>
		private IEnumerable<Tuple<DeviceOrientation, Dimensions>> GetViewportsForOrientation(Device device)
		{
			var defaultOrientation = device.DefaultOrientation;
			var viewports = GetAvailableViewports(device, defaultOrientation).Select(v => Tuple.Create(defaultOrientation, v));
			if (device.SupportsOrientation)
			{
				// Any default other than Landscape makes Landscape the alternative.
				var alternativeOrientation = (device.DefaultOrientation == DeviceOrientation.Landscape ? DeviceOrientation.Portrait : DeviceOrientation.Landscape);
				// Union also drops entries that compare equal as tuples, including repeats within
				// the default list.
				viewports = viewports.Union(GetAvailableViewports(device, alternativeOrientation).Select(v => Tuple.Create(alternativeOrientation, v)));
			}

			// OrderBy is stable, so on equal widths the default orientation's entries stay first.
			return viewports.OrderBy(v => v.Item2.Width);
		}

		/// <summary>
		/// Describes a device together with an orientation and a viewport.
		/// </summary>
		public class DeviceConfiguration
		{
			private readonly Device _device;
			private readonly DeviceOrientation _orientation;
			private readonly Dimensions _viewport;

			/// <summary>
			/// Initializes a new instance of the <see cref="DeviceConfiguration"/> class.
			/// </summary>
			/// <param name="device">The device.</param>
			/// <param name="orientation">The orientation.</param>
			/// <param name="viewport">The viewport.</param>
			public DeviceConfiguration(Device device, DeviceOrientation orientation, Dimensions viewport)
			{
				_device = device;
				_orientation = orientation;
				_viewport = viewport;
			}

			/// <summary>
			/// Gets the underlying device.
			/// </summary>
			public Device Device { get { return _device; } }
			
			/// <summary>
			/// Gets the orientation.
			/// </summary>
			public DeviceOrientation Orientation { get { return _orientation; } }
			
			/// <summary>
			/// Gets the viewport.
			/// </summary>
			public Dimensions Viewport { get { return _viewport; } }
		}

        /// <summary>
        /// Returns a collection of input related events that are supported.
        /// </summary>
        /// <param name="device">The Device.</param>
        /// <param name="dataEvents">The DataEvents.</param>
        public IEnumerable<DataEvent> SelectSupportedEvents(Device device, IEnumerable<DataEvent> dataEvents)
        {
            // Runs lazily, so device and dataEvents are read only while the result is enumerated.
            foreach (DataEvent dataEvent in dataEvents)
            {
                var metaData = dataEvent.GetMetadata<DesignEventMetadata>();
                // Events without DesignEventMetadata are always dropped. InputKind.None keeps an
                // event whatever inputs the device has.
                if (metaData != null && (
                        (metaData.InputKinds.Contains(InputKind.None)) 
                        || metaData.InputKinds.Any(i => device.Target.Inputs.Contains(i))
                    ))
                {
                    yield return dataEvent;
                }
            }
        }
    }
}
