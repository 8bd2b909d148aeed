using System;
using System.Windows.Media;
using Infragistics.Prototypes.Documents.Views.Services.Notices;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Used by both AddNotice overloads that attach a notice to a ViewElement.
    /// </summary>
    public enum NoticeSeverity
    {
        Info,
        Warning,
        Error,
        Tip,
    }

    /// <summary>
    /// Chooses where a notice appears. IDesignerNotice.Area reports it back for an added notice.
    /// </summary>
    public enum NotificationArea
    {
        /// <summary>
        /// Invokes a notice in a popup window
        /// </summary>
        Popup,

        /// <summary>
        /// Invokes a notice on the designer shell's designer surface overlay control.
        /// </summary>
        Surface,

        /// <summary>
        /// Invokes a notice in the actions bar
        /// </summary>
        ActionsBar,

        Toolbox,

        ScreenPartsToolbox,

        MultipleSelectionAdorner
    }

    /// <summary>
    /// ShowToolbox takes one of these values, and ScreenParts is the only named value.
    /// </summary>
    public enum ToolboxId
    {
        ScreenParts
    }

    public interface IViewDesignerShellServices
    {
        bool IsMiniExplorerVisible { get; set; }

        bool IsTimelineOpen { get; set; }

        bool IsTimelineEnabled { get; set; }

        /// <summary>
        /// Every parameter after severity is optional, and the actions default to null. Keep the
        /// returned notice so RemoveNotice can take it away later.
        /// </summary>
        IDesignerNotice AddNotice(string title, string description, ViewElement relativeTo, NoticeSeverity severity, string checkBoxText = null, bool dismissOnInteraction = false, string okLabel = null, string okButton = null, Action okAction = null, Action<ViewDesignerNoticeViewModel> onDismissAction = null, bool showCloseButton = true, ImageSource image = null);

        /// <summary>
        /// Adds a notice that is related to a Control
        /// </summary>
        /// <typeparam name="T">Type of the notice</typeparam>
        /// <param name="relativeTo">The Control that the notice is related to.</param>
        /// <param name="severity">The notice's severity.</param>
        /// <param name="content">The notice's view model.</param>
        /// <param name="title">The notice's title.</param>
        /// <param name="dismissOnInteraction">If true, the notice would be removed upon interacting with the designer's surface.</param>
        /// <param name="onDismissAction">An action to execute when the notice is removed via RemoveNotice</param>
        /// <param name="showCloseButton">If true, the notice would show a close button.</param>
        IDesignerNotice AddNotice<T>(ViewElement relativeTo, NoticeSeverity severity, T content, string title = null, bool dismissOnInteraction = false, Action<T> onDismissAction = null, bool showCloseButton = true) where T : DesignerNoticeViewModel;

        /// <summary>
        /// Shows any view model as a notice in the given area, with no ViewElement attached.
        /// </summary>
        IDesignerNotice AddNotice(NotificationArea area, ViewModelBase notice);

        /// <summary>
        /// Opens the toolbox of the given kind.
        /// </summary>
        bool ShowToolbox(ToolboxId kind); 

        /// <summary>
        /// Removes a notice from the designer.
        /// </summary>
        bool RemoveNotice(IDesignerNotice notice);

        /// <summary>
        /// Removes what the notices hold about the state with the given id.
        /// </summary>
        void RemoveNoticesFromState(string id);

        /// <summary>
        /// Returns true if the current Document contains version compatibility notices.
        /// </summary>
        bool HasVersionCompatibilityProblems();
    }
}
