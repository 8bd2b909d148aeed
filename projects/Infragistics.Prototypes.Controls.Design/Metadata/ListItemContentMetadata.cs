/*
 * Makes a list item's resize and auto-size behaviour follow the direction of the list that owns
 * it.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    
    public class ListItemContentMetadata : ViewElementMetadata<ListItemContent>
    {
        public ListItemContentMetadata(ListItemContent control, IDesignManagerHelper helper)
            : base(control, helper)
        {
        }

        /// <summary>
        /// A vertical list lets its items grow only at the bottom; any non-vertical list gives
        /// Right. This matches the auto-size axis reported below.
        /// </summary>
        public override ResizeDirections ResizeDirection
        {
            get
            {
                return 
                    Control.List.Direction == ListDirection.Vertical
                        ? ResizeDirections.Bottom
                        : ResizeDirections.Right;
            }
        }

        public override bool HasVerticalAutoSize
        {
            get { return Control.List.Direction == ListDirection.Vertical; }
        }

        public override bool HasHorizontalAutoSize
        {
            get { return Control.List.Direction == ListDirection.Horizontal; }
        }

        /// <summary>
        /// An item also counts as part of the visual tree when its parent control is a Template,
        /// even if the record says otherwise.
        /// </summary>
        public override bool InVisualTree
        {
            get { return base.InVisualTree || Control.ParentControl is Template; }
        }
    }
}
