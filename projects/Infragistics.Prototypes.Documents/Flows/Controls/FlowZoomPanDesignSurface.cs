/*
 * A zoom-and-pan design surface for flows. It takes its content bounds from the first root model,
 * treated as a flow, and returns an empty rect when there are no services or no roots.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Controls;

namespace Infragistics.Prototypes.Documents.Flows.Controls
{
    public class FlowZoomPanDesignSurface : ZoomPanDesignSurface
    {
        public FlowZoomPanDesignSurface(Infragistics.Designers.DesignSurface surface)
            : base(surface)
        {
        }

        public override Rect ContentBounds
        {
            get
            {
                if (Services == null)
                    return Rect.Empty;

                var roots = Services.ModelServices.RootModels;
                if (roots.Count > 0)
                {
                    // The cast throws if the first root is not a Flow. Any other roots are
                    // ignored.
                    var flowModelRoot = (Model.Flows.Flow)roots[0];

                    return flowModelRoot.GetBounds().ToNative();
                }

                return Rect.Empty;
            }
        }
    }
}
