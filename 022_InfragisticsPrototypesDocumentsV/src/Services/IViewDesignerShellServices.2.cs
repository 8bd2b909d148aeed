using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// A collection of methods that are view specific and should be a sub-set of functionality provided by the <see cref="IDesignerShellServices"/>.
    /// </summary>
    public interface IViewDesignerShellServices
    {
        /// <summary>
        /// Gets or sets whether the timeline is enabled.
        /// </summary>
        bool IsTimelineEnabled
        {
            // Both readable and settable, so callers can turn the timeline on or off.
            get;
            set;
        }

        /// <summary>
        /// Adds the specified notice to the designer.
        /// </summary>
        /// <param name="area">The location in the view designer where the notice will be shown.</param>
        /// <param name="title">The title for the notice.</param>
        /// <param name="description">The description for the notice.</param>
        /// <param name="relativeTo">The view element for which the notice is intended.</param>
        /// <param name="severity">The severity level for the notice.</param>
        /// <param name="dismissOnInteraction">Specifies whether dismissing the notice should be possible only through clicking on its dismiss button or also through other user interactions.</param>
        /// <param name="okLabel">Gets or sets a string that represents the label for the OK action on the notice. If this is null the OK action won't be displayed.</param>
        /// <param name="okAction">Gets or sets an action that will be invoked after the notice is dissmissed by clicking on the OK button.</param>
        /// <returns>An object that represents the notice and that can later be passed to <see cref="RemoveNotice"/> to remove it.</returns>
        IDesignerNotice AddNotice(NotificationArea area, string title, string description, ViewElement relativeTo, NoticeSeverity severity, bool dismissOnInteraction = false, string okLabel = null, System.Action okAction = null);

        /// <summary>
        /// Adds the specified notice to the designer based on the specified data.
        /// </summary>
        /// <param name="area">The location in the view designer where the notice will be shown (for example - the design area).</param>
        /// <param name="notice">Holds data describing the notice and what it is relevant for.</param>
        /// <returns>An object that represents the notice and that can later be passed to <see cref="RemoveNotice"/> to remove it.</returns>
        IDesignerNotice AddNotice(NotificationArea area, DesignerNoticeViewModel notice);

        /// <summary>
        /// Removes a notice that was added through <see cref="AddNotice"/>.
        /// </summary>
        /// <param name="notice">Previously added notice through <see cref="AddNotice"/>.</param>
        /// <returns>True if the specified notice was removed, false otherwise.</returns>
        bool RemoveNotice(IDesignerNotice notice);

        /// <summary>
        /// Removes all notices with the specified id from the current designer state.
        /// </summary>
        /// <param name="id">The identity for the notice(s) to be removed.</param>
        void RemoveNoticesFromState(string id);

        /// <summary>
        /// Determines whether the current state has version compatibility problems.
        /// </summary>
        /// <returns>True if version compatibility problems are found, false otherwise.</returns>
        bool HasVersionCompatibilityProblems();
    }
}
