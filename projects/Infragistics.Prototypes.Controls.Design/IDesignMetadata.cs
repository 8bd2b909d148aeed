using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design
{
	/// <summary>
	/// Static design-time facts about a control type.
	/// </summary>
	public interface IDesignMetadata
	{
		bool UsesThickSelectionBorder { get; }
		bool Fixed { get; }
		bool BlocksSelectionBehind { get; }
		bool ResizeShouldRemoveAutoSizeOnBothDimensions { get; }
		bool CanDropOverContainer { get; }
		bool OnlyProportionalResizeSupported { get; }
		bool MustHaveFixedBounds { get; }
		bool HasVerticalAutoSize { get; }
		bool HasHorizontalAutoSize { get; }
		bool HideInPropertyEditorTitlePath { get; }
		bool BlocksElementsDroppedOverContainers { get; }
		bool IsAnnotation { get; }
		bool CanBeGrouped { get; }
		/// <summary>
		/// Width and Height are doubles, while MinWidth and MinHeight are whole numbers, so
		/// comparing them mixes int and double.
		/// </summary>
		double Width { get; }
		double Height { get; }
		int MinWidth { get; }
		int MinHeight { get; }
		bool IsDeletable { get; }
		bool IsMovable { get; }
		bool IsSelectable { get; }
		bool IsSubSelectable { get; }
		bool IsCopyable { get; }
		bool InVisualTree { get; }
		bool UsesSelectionAdorner { get;}
		bool IsDropSupported { get; }
		bool SupportsLayering { get; }
		bool ResizeKeepsProportions { get; }
		bool CanTypeWidth { get; }
		bool CanTypeHeight { get; }
		bool AutoHeightOnStretch { get; }
		ResizeDirections ResizeDirection { get; }
		ToolboxDraggingPositions ToolboxDraggingPosition { get; }
		/// <summary>
		/// This is a Position, which ToNative converts to a native Point.
		/// </summary>
		Position ToolboxDraggingOffset { get; }
		bool CanDropInAnotherParentInElementsAndLayers { get;}
		bool CanDragInElementsAndLayers { get;}
		bool PreserveHorizontalResizePointsWhenSmall { get;}
		/// <summary>
		/// duringInteractiveCreation lets defaults differ between interactive creation and other
		/// loads.
		/// </summary>
		void LoadDefault(Control control, bool duringInteractiveCreation);

		/// <summary>
		/// Determines whether "add interactions" is supported for the current Element
		/// </summary>
		bool CanAddInteractions { get;}

		/// <summary>
		/// Determines whether the experience for defining the element's interactions is supported.
		/// </summary>
		bool CanDefineInteractions { get;}

        /// <summary>
        /// Descrptive tooltip shown when the user tries to add interactions, but <see cref="CanAddInteractions"/> are false. 
        /// Used to explain the specifc scenario why we cannot add interactions; 
        /// e.g. in the case of telerik: "Cannot define interactions due to the nature of this control. 
        /// Please, use our specific designers to configure its interactions."
        /// </summary>
        string DisableAddInteractionsDescription { get;}
	}
}
