/*
 * Non-generic design metadata for any view element, using the generic behaviour with ViewElement
 * as the type.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;

    public class ViewElementMetadata : ViewElementMetadata<ViewElement>
    {
        public ViewElementMetadata(ViewElement control, IDesignManagerHelper helper)
            : base(control, helper)
        {
        }
    }
}
