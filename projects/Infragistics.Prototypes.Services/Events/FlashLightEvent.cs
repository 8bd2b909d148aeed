/*
 * Composite event whose payload is a WPF BitmapSource, exported to MEF under its own type.
 */
using Infragistics.Prototypes.Extensions.Events;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;

namespace Infragistics.Prototypes.Services.Events
{
    [Export(typeof(FlashLightEvent))]
    public class FlashLightEvent : CompositePresentationEvent<BitmapSource>
    {
    }
}
