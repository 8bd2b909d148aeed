/*
 * Sizing rule for polylines. A polyline inserted by drawing starts at 1 by 1. Any other insert
 * kind falls back to the base behavior, which returns the default creation size.
 */
using Infragistics.Prototypes.Model.Platforms;
using System.Windows;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlInitializing
{
    public class PolylineInitializingActions : ControlInitializingActions
    {
        public override Size InitForDevice(DataObject obj, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            if (insertKind == ViewDesignSurface.InsertKind.Draw)
            {
                return new Size(1, 1); // initial dimensions won't matter because the shape is going to be drawn by dragging.
            }
            else
            {
                return base.InitForDevice(obj, deviceInfo, viewportSize, insertKind, defaultCreationSize);
            }
        }
    }
}
