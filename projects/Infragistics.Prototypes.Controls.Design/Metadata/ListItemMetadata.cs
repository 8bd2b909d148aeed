using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    /// <summary>
    /// Design rules for items inside a List: selection and moving depend on the edit mode, and
    /// resizing follows the list direction.
    /// </summary>
    public class ListItemMetadata : ViewElementMetadata<Model.Views.Controls.ListItem>
    {
        public ListItemMetadata(Model.Views.Controls.ListItem control, IDesignManagerHelper helper)
            : base(control, helper)
        {
        }

        public override bool IsSelectable
        {
            get 
            { 
                // allow selecting the list items when the text/image edit mode is enabled or when in editting template virtual list item mode
                return base.IsSelectable || ContainerDesignMetadata.GetEditMode(Control);
            }
        }

        public override bool IsMovable
        {
            get 
            { 
                // make the inner items of a list movable by default
                return base.IsMovable || !ContainerDesignMetadata.GetEditMode(Control);
            }
        }

        public override ResizeDirections ResizeDirection
        {
            get
            {
                // The parent must be a List; any other parent type makes the cast throw.
                var parent = (List) Control.ParentElement;
                if (parent.Direction == ListDirection.Vertical)
                {
                    // Items resize only along the list direction; any direction other than
                    // Vertical gives horizontal resizing.
                    return ResizeDirections.Vertical;
                }
                return ResizeDirections.Horizontal;
            }
        }
    }
}
