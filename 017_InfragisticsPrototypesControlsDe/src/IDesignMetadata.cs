using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using System.Windows;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Describes information about an element relevant to design.
    /// </summary>
    public interface IDesignMetadata
    {
        /// <summary>
        /// Gets a value indicating whether to use a tick border instead of a dash border for the selection.
        /// </summary>
        bool UsesThickSelectionBorder
        {
            get;
        }

        /// <summary>
        /// Gets a value that indicates whether interactively or in PE this control should not be moved/resized - used to lock layers.
        /// </summary>
        bool Fixed
        {
            // Fixed elements cannot be moved or resized, either interactively or in the property
            // editor; this is how locked layers stay put.
            get;
        }

        /// <summary>
        /// Gets a value that indicates whether this particular control should not allow anything to be selectable behind it - used by paper.
        /// </summary>
        bool BlocksSelectionBehind
        {
            // When this is true, nothing behind this control can be selected, so hit testing stops
            // here.
            get;
        }

        /// <summary>
        /// Indicates when resizing takes place, the control should remove the auto-size from both dimensions when one dimension is set.
        /// </summary>
        bool ResizeShouldRemoveAutoSizeOnBothDimensions
        {
            // Setting one dimension during a resize clears auto-size on both dimensions, not just
            // the one that was set.
            get;
        }

        /// <summary>
        /// Gets a value that indicates whether this control can be dropped over containers
        /// </summary>
        bool CanDropOverContainer
        {
            get;
        }

        /// <summary>
        /// Gets a value that indicates whether the resizing behavior should only be proportional.
        /// </summary>
        bool OnlyProportionalResizeSupported
        {
            get;
        }

        /// <summary>
        /// Indicates whether this control must have fixed bounds.
        /// </summary>
        bool MustHaveFixedBounds
        {
            get;
        }

		/// <summary>
		/// True if the control has a vertical auto sizing
		/// </summary>
		bool HasVerticalAutoSize
		{
			get;
		}

		/// <summary>
		/// True if the control has horizontal auto sizing
		/// </summary>
		bool HasHorizontalAutoSize
		{
			get;
		}

		/// <summary>
		/// True if the control should be hidden in the title path in PE.
		/// </summary>
		bool HideInPropertyEditorTitlePath
		{
			get;
		}

		/// <summary>
		/// Indicates whether when an element is dropped over a control, this control should block it from going to the containing one.
		/// </summary>
		bool BlocksElementsDroppedOverContainers
		{
			// When this is true, an element dropped on this control goes no further and never
			// reaches the container around it.
			get;
		}

		/// <summary>
		/// Indicates whether this control should not show as an element in lists but rather be treated like an annotation.
		/// </summary>
		bool IsAnnotation
		{
			get;
		}

        /// <summary>
        /// Indicates whether this control can be grouped with other controls.
        /// </summary>
        bool CanBeGrouped
        {
            get;
        }

        /// <summary>
        /// The (standard) width of the item when added to the toolbox.
        /// </summary>
        double Width
        {
            get;
        }

        /// <summary>
        /// The (standard) height of the item when added to the toolbox.
        /// </summary>
        double Height
        {
            get;
        }

		/// <summary>
		/// The (standard) minimum width of the item when added to the toolbox.
		/// </summary>
		int MinWidth
		{
			// The width, height and minimum sizes are the standard values used when the item is
			// added from the toolbox, not limits enforced on later resizes.
			get;
		}

		/// <summary>
		/// The (standard) minimum height of the item when added to the toolbox.
		/// </summary>
		int MinHeight
		{
			get;
		}

        /// <summary>
        /// Indicates whether the element can be deleted.
        /// </summary>
        bool IsDeletable { get; }
        
        /// <summary>
        /// Indicates whether the element can be moved.
        /// </summary>
        bool IsMovable { get; }

        /// <summary>
        /// Indicates whether the element can be selected.
        /// </summary>
        bool IsSelectable
        {
            get;
        }

        /// <summary>
        /// Indicates whether the element can be sub-selected.
        /// </summary>
        bool IsSubSelectable { get; }

        /// <summary>
        /// Indicates whether the element can be copied/pasted.
        /// </summary>
        bool IsCopyable { get; }

        /// <summary>
        /// Indicates whether the element should be added to the visual tree and subscribe to its events.
        /// </summary>
        /// <remarks>
        /// This should be true for elements that need to respond to events, like manipulation, 
        /// and elements that have an adorner (e.g. a cell manager), 
        /// but false for elements that are initially embedded in a cell manager (e.g. grid column).
        /// </remarks>
        bool InVisualTree
        {
            get;
        }

        /// <summary>
        /// Indicates whether the element uses the selection adorner for display selection.
        /// </summary>
        /// <remarks>
        /// If this is true then a selection rectangle is drawn around the element when it is selected.
        /// If false then the control will handle its own display of selection.
        /// </remarks>
        bool UsesSelectionAdorner { get; }

        /// <summary>
        /// Indicates whether the element can accept drops.
        /// </summary>
        /// <remarks>
        /// Note this should probably always be true for cell managers and containers.
        /// </remarks>
        bool IsDropSupported { get; }

        /// <summary>
        /// Indicates whether the element should support the change layer operations.
        /// </summary>
        bool SupportsLayering { get; }

        /// <summary>
        /// Indicates whether the element should keep the same proportions when resizing.
        /// </summary>
        bool ResizeKeepsProportions { get; }

        /// <summary>
        /// Indicates the directions that the element can be resized.
        /// </summary>
        ResizeDirections ResizeDirection { get; }

        ToolboxDraggingPositions ToolboxDraggingPosition { get; }

        Position ToolboxDraggingOffset { get; }
       
        bool CanDropInAnotherParentInElementsAndLayers { get; }

        bool CanDragInElementsAndLayers { get; }

        bool PreserveHorizontalResizePointsWhenSmall { get; }

        /// <summary>
        /// Loads the default metadata for the control, typically loaded from a resource file.
        /// </summary>
        void LoadDefault(Control control, bool duringInteractiveCreation);
    }
}
