/*
 * Design metadata for screen-part instances, which differ from generic view elements only by
 * asking for a thick selection border.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Views;

    public class ScreenPartInstanceMetadata : ViewElementMetadata<ScreenPartInstance>
    {
        public ScreenPartInstanceMetadata(ScreenPartInstance control, IDesignManagerHelper helper)
            : base(control, helper)
        {
        }

        public override bool UsesThickSelectionBorder
        {
            get { return true; }
        }
    }
}
