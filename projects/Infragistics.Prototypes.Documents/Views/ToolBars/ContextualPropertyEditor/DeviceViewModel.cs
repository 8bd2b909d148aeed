/*
 * Wraps a Device for the viewport properties; the capability flags read straight through to
 * Device, so they throw while Device is null, and the name, display name and parent are plain
 * settable values.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>A device offered by the viewport properties.</summary>
    public class DeviceViewModel : ViewModelBase
    {
        #region Public Properties
        public Device Device
        {
            get;
            set;
        }
        
        public bool SupportsOrientation
        {
            get { return Device.SupportsOrientation; }
        }
        
        public bool SupportsMultipleViewports
        {
            get
            {
                // Offers a choice when custom sizes are allowed or more than one fixed viewport
                // exists.
                return Device.SupportsCustomViewport || Device.Viewports.Count > 1;
            }
        }

        public bool HasChrome
        {
            get
            {
                // False only for a device whose Id is exactly "none" (case-sensitive ordinal
                // comparison).
                return "none" != Device.Id;
            }
        }

        public string DisplayName
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public object Parent
        {
            get;
            set;
        }

        #endregion
    }
}
