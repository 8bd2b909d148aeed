/*
 * Holds one size choice of the viewport properties: its width and height, whether it is custom or
 * fitted, and an optional device. DeviceName and OS are worked out on each read by looking up the
 * current Width and Height in the device's descriptions. So a preset names a device only when it
 * is not custom and its size matches one of those descriptions.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>A canvas or viewport size offered by the viewport properties.</summary>
    public class SizePreset : ViewModelBase
    {
        /// <summary>
        /// Null when the preset has no device; then DeviceName is empty and OS is null.
        /// </summary>
        private readonly Device _device;
        private int _width;
        private int _heigth;
        private bool _custom;
        private bool _fit;
        private bool _displaySizeIfCustom;

        public string DeviceName
        {
            get
            {
                Device.Description description;
                // A custom size names no device, even when it matches a described size.
                if (Custom || _device == null ||
                    !_device.Descriptions.TryGetValue(
                        new Device.OrientationAgnosticDimension(Width, Height), out description))
                {
                    // An empty string here, while OS returns null in the same cases.
                    return string.Empty;
                }
                return description.Name;
            }
        }

        public string OS
        {
            get
            {
                Device.Description description;
                if (Custom || _device == null ||
                    !_device.Descriptions.TryGetValue(
                        new Device.OrientationAgnosticDimension(Width, Height), out description))
                {
                    return null;
                }
                return description.OS;
            }
        }

        public bool ShowCustomSizesLink
        {
            get
            {
                // The link shows only for a custom size on a device that has described sizes to
                // choose from.
                return Custom && _device != null && _device.Descriptions.Count > 0;
            }
        }

        public int Width
        {
            get { return _width; }
            set 
            {
                SetValue(ref _width, value, "Width");
            }
        }

        public int Height
        {
            get { return _heigth; }
            set 
            {
                SetValue(ref _heigth, value,"Height");
            }
        }

        public bool Custom
        {
            get { return _custom; }
            set 
            {
                SetValue(ref _custom, value, "Custom");
            }
        }

        public bool Fit
        {
            get { return _fit; }
            set 
            {
                SetValue(ref _fit, value, "Fit");
            }
        }

        public bool DisplaySizeIfCustom
        {
            get { return _displaySizeIfCustom; }
            set 
            {
                SetValue(ref _displaySizeIfCustom, value, "DisplaySizeIfCustom");
            }
        }
        
        /// <summary>
        /// The device is set only here and defaults to null.
        /// </summary>
        public SizePreset(Device device = null)
        {
            _device = device;
        }
    }
}
