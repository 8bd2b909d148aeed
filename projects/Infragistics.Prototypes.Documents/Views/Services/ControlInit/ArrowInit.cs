/*
 * Centers an arrow horizontally in its Bootstrap container when the screen supports fluid layout
 * and does nothing otherwise, replacing the base rule that left-aligns controls that cannot be
 * resized horizontally.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Platforms;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlInit
{
    public class ArrowInit : ControlInit
    {
        public override void InitForFluid (DataObject arrow, bool screenSupportsFluid)
        {
            if (screenSupportsFluid)
            {
                BootstrapContainer.SetHorizontalAlignment(arrow, System.Windows.HorizontalAlignment.Center);
            }
        }
    }
}
