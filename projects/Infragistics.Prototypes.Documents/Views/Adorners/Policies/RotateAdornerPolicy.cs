/*
 * Applies the base policy's single-selection rules but without the just-created check. A
 * zero-length creation-tool polyline is therefore still returned here, while the base class would
 * reject it.
 */
using System.Linq;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Extensions.Collections;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Designers;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class RotateAdornerPolicy : PolylineSingleSelectionPolicy
    {
        public RotateAdornerPolicy(DesignerServices services)
            : base(services)
        {
        }

        protected override Polyline GetSelected()
        {
            if (Services.SelectionServices.Selection.Count == 1 && Enabled)
            {
                var polyLine = Services.SelectionServices.Selection.First() as Polyline;

                // Only the cast and IsEnabled are checked, so the policy applies while a polyline
                // is still being created.
                if (polyLine == null || !IsEnabled(polyLine))
                {
                    return null;
                }

                return polyLine; 
            }

            return null;
        }
    }
}
