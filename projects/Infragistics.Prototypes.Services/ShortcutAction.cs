namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Enumerates the shell's available shortcut actions
    /// </summary>
    public enum ShortcutAction
    {
        /// <summary>
        /// No action requested
        /// </summary>
        None,

        /// <summary>
        /// The new design
        /// </summary>
        NewView,
        
        /// <summary>
        /// The new storyboard
        /// </summary>
        NewStoryboard,
        
        /// <summary>
        /// Close current open document or project
        /// </summary>
        CloseCurrent,
        
        /// <summary>
        /// The open file
        /// </summary>
        OpenFile,

        /// <summary>
        /// The save current
        /// </summary>
        SaveCurrent,

        /// <summary>
        /// The save as
        /// </summary>
        SaveAs,

        /// <summary>
        /// The save all
        /// </summary>
        SaveAll,

        /// <summary>
        /// The undo
        /// </summary>
        Undo,

        /// <summary>
        /// The redo
        /// </summary>
        Redo,

        /// <summary>
        /// The cut
        /// </summary>
        Cut,

        /// <summary>
        /// The copy
        /// </summary>
        Copy,

        /// <summary>
        /// The paste
        /// </summary>
        Paste,

        /// <summary>
        /// The select all
        /// </summary>
        SelectAll,

        /// <summary>
        /// The duplicate
        /// </summary>
        Duplicate,

        /// <summary>
        /// The close all
        /// </summary>
        CloseAll,

        /// <summary>
        /// The exit
        /// </summary>
        Exit,

        /// <summary>
        /// The duplicate current
        /// </summary>
        DuplicateCurrent,

        /// <summary>
        /// The quick add new experience element
        /// </summary>
        QuickAddNewScreenElement,

        /// <summary>
        /// The draw new experience element
        /// </summary>
        DrawNewScreenElement,

        /// <summary>
        /// The nudge
        /// </summary>
        Nudge,

        /// <summary>
        /// The pan surface
        /// </summary>
        PanSurface,

        /// <summary>
        /// The toggle selection
        /// </summary>
        ToggleSelection,

        /// <summary>
        /// The group
        /// </summary>
        Group,

        /// <summary>
        /// The ungroup
        /// </summary>
        Ungroup,

        /// <summary>
        /// The supress snapping
        /// </summary>
        SupressSnapping,

        /// <summary>
        /// The supress commands
        /// </summary>
        ModifyDragConstraints,

        /// <summary>
        /// The show shortcuts help dialog
        /// </summary>
        ShowShortcutsHelpDialog,

        /// <summary>
        /// The bring to front
        /// </summary>
        BringToFront,

        /// <summary>
        /// The bring forward
        /// </summary>
        BringForward,

        /// <summary>
        /// The send to back
        /// </summary>
        SendToBack,

        /// <summary>
        /// The send backward
        /// </summary>
        SendBackward,

        /// <summary>
        /// The preview project
        /// </summary>
        RunFromProjectHome,
        
        /// <summary>
        /// The preview current
        /// </summary>
        RunFromStartState,

        /// <summary>
        /// The preview current
        /// </summary>
        RunFromHere,

        /// <summary>
        /// The select none
        /// </summary>
        SelectNone,

        /// <summary>
        /// The delete
        /// </summary>
        Delete,

        /// <summary>
        /// The show help about
        /// </summary>
        ShowHelpAbout,

        /// <summary>
        /// The check for updates
        /// </summary>
        CheckForUpdates,

        /// <summary>
        /// The export current design
        /// </summary>
        ExportCurrentDesign,

        /// <summary>
        /// The share current design
        /// </summary>
        ShareCurrentDesign,

        /// <summary>
        /// The export entire project
        /// </summary>
        ExportEntireProject,

        /// <summary>
        /// The share entire project
        /// </summary>
        ShareEntireProject,

        /// <summary>
        /// The show product info
        /// </summary>
        ShowProductInfo,

        /// <summary>
        /// The show product blog
        /// </summary>
        ShowProductBlog,

        /// <summary>
        /// The show product forum
        /// </summary>
        ShowProductForum,

        /// <summary>
        /// The follow on twitter
        /// </summary>
        FollowOnTwitter,

        /// <summary>
        /// The zoom in
        /// </summary>
        ZoomIn,

        /// <summary>
        /// The zoom out
        /// </summary>
        ZoomOut,

        /// <summary>
        /// The zoom to actual size
        /// </summary>
        ZoomToActualSize,

        /// <summary>
        /// The tab key
        /// </summary>
        Tab,

        /// <summary>
        /// The arrow keys
        /// </summary>
        ArrowKeys,

        /// <summary>
        /// The enter key
        /// </summary>
        Enter,

        /// <summary>
        /// The switch tabs
        /// </summary>
        SwitchTabs,

        /// <summary>
        /// The switch tabs right to left
        /// </summary>
        SwitchTabsRightToLeft,

        /// <summary>
        /// The select by intersection
        /// </summary>
        SelectByIntersection,

        /// <summary>
        /// The switch tabs release
        /// </summary>
        SwitchTabsRelease,

        /// <summary>
        /// The take snapshot
        /// </summary>
        TakeSnapshot,
        DesignerBringToFront,
        DesignerBringForward,
        DesignerSendToBack,
        DesignerSendBackward,
        ToggleBPXS,
        ToggleBPSM,
        ToggleBPMD,
        ToggleBPLG,
        ShowHome,
        CloseAllFiles,
        SaveActiveDocument,
        CloseActiveDocument,
        DuplicateActiveDocument,
        CheckForUpdate,
        ExportCurrentItem,
        ExportCurrentProject,
        ShareCurrentProject,
        ShareCurrentProjectAsScreenpart,
        ShareCurrentDesignAsScreenpart,
        ProductInfo,
        ProductBlog,
        ProductForum,
        ProductOnTwitter,
        NewScreen,
        NewScreenpart,
        NewProject,
        Save,
        Close,
        ShortcutsHelp,
        SwitchTabsRtl,
        MoveTab,
        MoveTabRtl,
        RunAlt,
        RunAltNoRun,
        RunAltInline,
        ToggleGuideLineOverlay,
        EditHandlerResizeRotate,
        EditHandlerResizeAnchor,
        EditHandlerMove,
        EditHandlerScroll,
        MoveSelectedElement,
        ResizeSelectedElement,
        GuideLineLocationMove,
        GuideLineExactLocationEdit,
        DeleteGuideLine,
        OpenAnimationTab,
        OpenDesignTab,
        OpenMarkupTab,
        OpenPlaceholderTab,
        EditHandlerScaleSelected,
        ToggleSnapping,
        PreserveAspectRatio,
        NewPrototype
    }
}
