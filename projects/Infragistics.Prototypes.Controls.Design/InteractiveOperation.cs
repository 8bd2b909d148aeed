namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Specifies the type of interactive design operation the user is about to perform.
    /// </summary>
    public enum InteractiveOperation : byte
    {
        /// <summary>
        /// No operation (Same as default(InteractiveOperation)).
        /// </summary>
        None = 0,

        /// <summary>
        /// The user is creating a new element on the design surface through dragging.
        /// </summary>
        Create,

        /// <summary>
        /// The user is creating a new element from the toolbox through inline editing.
        /// </summary>
        CreateFromToolbox,

        /// <summary>
        /// The user is moving the selected element in any direction.
        /// </summary>
        Move,

        /// <summary>
        /// The user is moving the selected element horizontally.
        /// </summary>
        MoveLeftRight,

        /// <summary>
        /// The user is moving the selected element vertically.
        /// </summary>
        MoveTopBottom,

        /// <summary>
        /// The user is resizing the selected element from the left.
        /// </summary>
        ResizeLeft,

        /// <summary>
        /// The user is resizing the selected element from the right.
        /// </summary>
        ResizeRight,

        /// <summary>
        /// The user is resizing the selected element from the top.
        /// </summary>
        ResizeTop,

        /// <summary>
        /// The user is resizing the selected element from the bottom.
        /// </summary>
        ResizeBottom,

        /// <summary>
        /// The user is resizing the selected element from the top left corner.
        /// </summary>
        ResizeTopLeft,

        /// <summary>
        /// The user is resizing the selected element from the bottom left corner.
        /// </summary>
        ResizeBottomLeft,

        /// <summary>
        /// The user is resizing the selected element from the top right corner.
        /// </summary>
        ResizeTopRight,

        /// <summary>
        /// The user is resizing the selected element from the bottom right corner.
        /// </summary>
        ResizeBottomRight,

        /// <summary>
        /// The user is moving a point located on the polyline subselection adorner.
        /// </summary>
        MovePolylinePoint,

        /// <summary>
        /// The user is moving a bezier start point located on the subselection adorner.
        /// </summary>
        MovePolylineBezierStart,

        /// <summary>
        /// The user is moving a bezier end point located on the subselection adorner.
        /// </summary>
        MovePolylineBezierEnd,

        /// <summary>
        /// The user is creating a bezier start point (reason is to show pen adorner when needed) by removing the point
        /// from the subselection adorner.
        /// </summary>
        CreatePolylineBezierStart,

        /// <summary>
        /// The user is creating a bezier end point (reason is to show pen adorner when needed) by removing the point
        /// from the subselection adorner.
        /// </summary>
        CreatePolylineBezierEnd,

        /// <summary>
        /// The user is creating a mouse selection.
        /// </summary>
        MouseSelection,

        /// <summary>
        /// Another operation that's not on this list (which may be custom or not be interesting to the platform-specific designers).
        /// </summary>
        Other,

        /// <summary>
        /// The user is moving the selected node to append it after another node.
        /// </summary>
        AppendNode,

        /// <summary>
        /// The user is moving the selected node to prepend it before another node.
        /// </summary>
        PrependNode,

        /// <summary>
        /// Operations of the screen, flow and view designers (dragging, snapping while resizing, guides, lines and
        /// the toolbox).
        /// </summary>
        Drag,
        DragResizeLeft,
        DragResizeTop,
        DragResizeRight,
        DragResizeBottom,
        DragResizeTopLeft,
        DragResizeTopRight,
        DragResizeBottomLeft,
        DragResizeBottomRight,
        Translating,
        ResizingTop,
        ResizingLeft,
        ResizingLeftResizingWidth,
        ResizingRightResizingWidth,
        ResizingTopResizingHeight,
        ResizingBottomResizingHeight,
        ResizingTopLeftResizingHeightWidth,
        ResizingTopRightResizingHeightWidth,
        ResizingBottomLeftResizingHeightWidth,
        ResizingBottomRightResizingHeightWidth,
        MultipleSelection,
        AddControl,
        MoveModels,
        Resize,
        Divider,
        Free,
        MoveBySides,
        MovePoint,
        ResizeLine,
        MoveGuide,
        MoveHorizontalGuide,
        MoveVerticalGuide,
        SizeTopLeft,
        SizeTopRight,
        SizeBottomRight,
        Start,
    }
}
