/*
 * Design metadata for groups, taking all behaviour unchanged from the generic view-element
 * metadata.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Views;

    public class GroupMetadata : ViewElementMetadata<Group>
    {
        public GroupMetadata(Group control, IDesignManagerHelper helper)
            : base(control, helper)
        {
        }
    }
}
