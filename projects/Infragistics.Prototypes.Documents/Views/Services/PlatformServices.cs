using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	/// <summary>
	/// Contains services that relate to platform-specific functionality
	/// </summary>
	public class PlatformServices
	{
		private readonly ViewDesignerServices _services;

		/// <summary>
		/// Initializes a new instance of the PlatformServices class
		/// </summary>
		/// <param name="services">Services that provide functionality specific to the current designer view</param>
		public PlatformServices(ViewDesignerServices services)
		{
			_services = services;
		}

		/// <summary>
		/// Gets a collection of <see cref="Device"/> types for tablet devices
		/// </summary>
		public IEnumerable<Device> TabletDevices
		{
			// Evaluated lazily, so each enumeration reads Devices.AvailableDevices again.
			get { return Devices.AvailableDevices.Where(d => d.Kind == DeviceKind.Tablet); }
		}

		/// <summary>
		/// Gets a collection of <see cref="Device"/> types for desktop devices
		/// </summary>
		public IEnumerable<Device> DesktopDevices
		{
			get { return Devices.AvailableDevices.Where(d => d.Kind == DeviceKind.Desktop); }
		}

		/// <summary>
		/// Gets a collection of <see cref="Device"/> types for phone devices
		/// </summary>
		public IEnumerable<Device> PhoneDevices
		{
			get { return Devices.AvailableDevices.Where(d => d.Kind == DeviceKind.Phone); }
		}

		/// <summary>
		/// Devices whose id the feature licence supports, of any kind.
		/// </summary>
		public IEnumerable<Device> EnabledDevices
		{
			get { return Devices.AvailableDevices.Where(d => Features.SupportsDevice(d.Id)); }
		}

		/// <summary>
		/// Gets the default device type used at design-time.
		/// </summary>
		public Device DefaultDevice
		{
			// The design-time default is the device registered under the id "none".
			get { return Devices.Get("none"); }
		}

		/// <summary>
		/// Gets the device currently used for the current document view
		/// </summary>
		public Device CurrentDevice
		{
			get { return _services.View.CurrentDevice; }
		}

		/// <summary>
		/// Gets the device orientation currently used for the current document view
		/// </summary>
		public DeviceOrientation CurrentOrientation
		{
			// Unknown when the view has no device, so callers need no null check.
			get { return _services.View.Device == null ? DeviceOrientation.None : _services.View.Device.Orientation; }
		}

		/// <summary>
		/// Gets a collection of <see cref="Dimensions"/> object that represent the viewport for a specific device
		/// and orientation
		/// </summary>
		public IEnumerable<Dimensions> GetAvailableViewports(Device device, DeviceOrientation orientation)
		{
			// Any other orientation, including Unknown, falls back to the device's full viewport
			// list.
			if (orientation == DeviceOrientation.Portrait)
				return device.PortaitViewports;
			if (orientation == DeviceOrientation.Landscape)
				return device.LandscapeViewports;
			return device.Viewports;
		}

		/// <summary>
		/// Selects a subset of the supplied data events that are supported by the current core platform type
		/// </summary>
		public IEnumerable<DataEvent> SelectSupportedEvents(IEnumerable<DataEvent> dataEvents)
		{
			foreach (DataEvent dataEvent in dataEvents)
			{
				var metadata = dataEvent.GetMetadata<DesignEventMetadata>();

				// Events without design metadata are never returned.
				if (metadata == null)
					continue;

				// An event is kept if its input kinds include Unknown, which matches any device,
				// or share at least one kind with the current device's target inputs. For example,
				// a touch-only event is dropped on a device whose target lists only mouse input.
				if (!metadata.InputKinds.Contains(InputKind.Any) &&
					!metadata.InputKinds.Any(i => CurrentDevice.Target.Inputs.Contains(i)))
				{
					continue;
				}

				yield return dataEvent;
			}
		}
	}
}
