/*
 * Device setup for Image controls: when Features.SupportsChromes() is true, the image's
 * DevicePixelRatio is taken from the device for the viewport. After that, the base ControlInit
 * computes and returns the creation size.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlInit
{
    public class ImageInit : ControlInit
    {
        public override Size InitForDevice(DataObject obj, Device device, DeviceInfo deviceInfo, Dimensions viewportSize, 
                                           ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            // The cast throws InvalidCastException if this strategy is registered for a type that
            // is not Image.
            var image = (Image)obj;
            if (Features.SupportsChromes())
            {
                image.DevicePixelRatio = device.GetDevicePixelRatioForViewport(viewportSize);
            }

            return base.InitForDevice(obj, device, deviceInfo, viewportSize, insertKind, defaultCreationSize);
        }
    }
}
