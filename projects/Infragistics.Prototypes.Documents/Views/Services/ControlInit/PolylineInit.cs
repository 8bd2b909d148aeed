/*
 * Device setup for polylines: a click insertion yields a 1x1 size instead of the default creation
 * size, and other insert kinds defer to ControlInit.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlInit
{
    public class PolylineInit : ControlInit
    {
        #region Public methods

        public override Size InitForDevice(DataObject obj, Device device, DeviceInfo deviceInfo, Dimensions viewportSize, 
                                           ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            // On Click the base InitForDevice is skipped entirely, so none of its device setup
            // applies.
            if (insertKind == ViewDesignSurface.InsertKind.Click)
            {
                return new Size(1, 1);
            }
            return base.InitForDevice(obj, device, deviceInfo, viewportSize, insertKind, defaultCreationSize);
        }

        #endregion
    }
}
