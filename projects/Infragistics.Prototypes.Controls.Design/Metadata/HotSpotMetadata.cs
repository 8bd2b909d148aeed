/*
 * Supplies design metadata for hot spot controls, loading defaults through the base metadata
 * class.
 */
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    public class HotSpotMetadata : ViewElementMetadata<Model.Views.Controls.HotSpot>
	{
		public HotSpotMetadata(Model.Views.Controls.HotSpot control, IDesignManagerHelper helper)
			: base(control, helper)
		{ }

		public override void LoadDefault(Model.Views.Control control, bool duringInteractiveCreation)
		{
			// The caller's duringInteractiveCreation flag is ignored, and false is always passed
			// on.
			base.LoadDefault(control, false);
		}
	}
}
