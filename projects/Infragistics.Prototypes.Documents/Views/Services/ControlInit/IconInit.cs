/*
 * On fluid-capable screens, the new icon is centered horizontally through BootstrapContainer.
 * Non-fluid screens get no change, and the base InitForFluid never runs.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlInit
{
    public class IconInit : ControlInit
    {
        #region Public methods

        public override void InitForFluid(DataObject icon, bool screenSupportsFluid)
        {
            if (screenSupportsFluid)
            {
                BootstrapContainer.SetHorizontalAlignment(icon, System.Windows.HorizontalAlignment.Center);
            }
        }
        #endregion
    }
}
