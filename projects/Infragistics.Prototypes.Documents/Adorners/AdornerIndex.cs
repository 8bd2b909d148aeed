namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// The z-order of adorners on the adorner layer (a Canvas.ZIndex): higher values are drawn
    /// over lower ones. The numbered slots order the core adorners; the named slots are for the
    /// designers' own adorners.
    /// </summary>
    public enum AdornerIndex
    {
        Default = 0,
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Fifth = 5,
        Sixth = 6,
        Seventh = 7,
        Eight = 8,
        Ninth = 9,
        Tenth = 10,

        Light = First,
        FlowCanvasAdorner = First,
        RenderSurfaceAdorner = First,
        RulersAndGuides = Second,
        Overlay = Second,
        SelectionLayer = Third,
        SelectionStrokeLayer = Third,
        SelectionOutline = Fourth,
        Layer5 = Fifth,
        Layer_5_Temporary = Fifth,
        Selection = Fifth,
        ControlSelection = Fifth,
        SubSelection = Sixth,
        Focused = Sixth,
        CurrentSelectionOnTop = Sixth,
        Handles = Seventh,
        AspectRatioHandles = Seventh,
        Dimensions = Seventh,
        ConnectableSource = Seventh,
        FlowAdorner = Seventh,
        TemplateColumnDelimiters = Seventh,
        TemplatedItemsControlEditTemplateInvite = Seventh,
        DockingOutlineNotifications = Eight,
        DockingNotifications = Eight,
        FeedbackAdorner = Eight,
        ShowAdorner = Eight,
        Actions = Ninth,
        AdornerControl = Ninth,
        ContainerBreadcrumb = Ninth,
        Tools = Ninth,
        Toolbars = Tenth,
        ContextualPropertyEditor = Tenth,
        Foreground = Tenth,
        Tooltip = 11,
    }
}
