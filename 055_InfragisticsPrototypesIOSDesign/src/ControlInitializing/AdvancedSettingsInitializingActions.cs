/*
 * Adjusts an advanced-settings control for the target device when it is created. On an iPhone its
 * corner radius becomes 8 on every corner, and on any other device it becomes 0, while the
 * creation size is passed back unchanged.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Converters;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;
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
using Colors = System.Windows.Media.Colors;
using DoubleCollection = System.Windows.Media.DoubleCollection;
using Path = System.Windows.Shapes.Path;
using Rect = System.Windows.Rect;

namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
    /// <summary>
    /// Implements the IOS functionality behind the logic of <see cref="AdvancedSettings"/>
    /// </summary>
    public class AdvancedSettingsInitializingActions : ControlInitializingActions
    {
   
        /// <summary>
        /// Sets the corner radius for the given device and returns the creation size.
        /// </summary>
        public override Size InitForDevice(DataObject obj, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            // The as-cast yields null for any other object type, so such objects are skipped
            // without an exception and still get the default size.
            AdvancedSettings advancedSettings = obj as AdvancedSettings;
            if (advancedSettings != null)
            {
                // Both branches assign a value, so any corner radius the object already carried is
                // replaced whatever the device is.
                advancedSettings.CornerRadius = deviceInfo.IsIphone ? new CornerRadius(8) : new CornerRadius(0);
            }

            // Sizing does not depend on the device here; the size the caller supplied is returned
            // as is.
            return defaultCreationSize;
        }
    }
}
