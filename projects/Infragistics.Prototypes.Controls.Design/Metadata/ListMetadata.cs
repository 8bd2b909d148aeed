/*
 * Design metadata for lists; it overrides nothing, so all answers come from the generic
 * view-element metadata.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Views.Controls;

    public class ListMetadata : ViewElementMetadata<List>
    {
        public ListMetadata(List control, IDesignManagerHelper helper)
            : base(control, helper)
        {
        }
    }
}
