/*
 * Gives iOS action buttons their initial size when they are placed for a device. The width passed
 * in is kept, and only the height is replaced: a shorter fixed height for an iPhone in landscape,
 * and a taller one for every other device and orientation.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Converters;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Services;
using System.Windows;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls.Converters;
using Infragistics.Prototypes.IOS.Model;
using Colors = System.Windows.Media.Colors;
using DoubleCollection = System.Windows.Media.DoubleCollection;
using Path = System.Windows.Shapes.Path;
using Rect = System.Windows.Rect;

namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
    /// <summary>
    /// Implements the IOS creation sizing of action buttons.
    /// </summary>
    public class ActionButtonInitializingActions : ControlInitializingActions
    {
        /// <summary>
        /// Height used only when the device is an iPhone and the orientation is landscape; changing
        /// it alters every action button inserted under that layout.
        /// </summary>
        public const int IphoneLandscapeDefaultHeight = 24;
        public const int DefaultHeight = 30;

        /// <summary>
        /// Returns the creation size of the control for the given device.
        /// </summary>
        public override Size InitForDevice(DataObject obj, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            // Both conditions must hold, so an iPhone in portrait or any other device in landscape
            // falls through to DefaultHeight; for example, a default of 120 by 50 becomes 120 by
            // 30.
            if (deviceInfo.IsIphone && deviceInfo.Orientation == DeviceOrientation.Landscape)
            {
                return new Size(defaultCreationSize.Width, IphoneLandscapeDefaultHeight);
            }
            return new Size(defaultCreationSize.Width, DefaultHeight);
        }
    }
}
