using Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Interface that defines aspects for containers that are outside of a View that
    /// appear in the Timeline or if they have linkable contents, in the Breadcrumb
    /// </summary>
    public interface IRootContainer
    {
        /// <summary>
        /// Lifecycle as documented below: Initialize runs once per tab content, Suspend runs on
        /// leaving the edit state, Resume runs after a cancelled state change, and Dispose runs
        /// once after the last Suspend.
        /// </summary>
        IContainer Container { get; }
        ViewElement EditingObject { get; }
        string ContainerDescription { get; }
        string SelectionTooltip { get; }
        bool DisplaysInBreadcrumb { get; }
        bool EditAtOrigin { get; }

        /// <summary>
        /// Should be called after the container State is changed by the container's owner. Any additional logic needed after changing the state should be placed here.
        /// </summary>
        void AfterStateChanged();

        /// <summary>
        /// Fires one time per initialization of the tab content or creation of the tab content.
        /// </summary>
        void Initialize(KeyFrame originalKeyFrame, ContainerEditSource source);

        /// <summary>
        /// Fires whenever a user cancels the state change action for the container
        /// This is called AFTER the container's state has been rolled back and the selected state has changed
        /// </summary>
        void Resume(ContainerEditSource source);

        /// <summary>
        /// Activate takes the same source as the other lifecycle calls, so an implementation can
        /// respond differently to undo and redo than to direct user interaction.
        /// </summary>
        void Activate(ContainerEditSource source);

        /// <summary>
        /// Fires whenever the State changes to a state other than the edit state.
        /// </summary>
        void Suspend(ContainerEditSource source);

        /// <summary>
        /// Fires once right before the tab content is closed but after it is suspended.
        /// If the tab contents are suspended multiple times, it will still only Dispose a single time.
        /// Dispose before the tab content is closed triggered by the close button or by closing with
        /// Save or Cancel.
        /// </summary>
        void Dispose(ContainerEditSource source);

        /// <summary>
        /// Should end the edit State after a user saves or cancels at the container responsible for determine if the edit state should be entered at the beginning.
        /// </summary>
        bool EndEditAfterStateChange();

        /// <summary>
        /// Determines if another ViewElement can be added at the root container
        /// </summary>
        bool CanAddElement(ViewElement element);
        
        /// <summary>
        /// Determines if a ViewElement can be removed from the root container
        /// </summary>
        bool CanRemoveElement(ViewElement element);

        /// <summary>
        /// Determines if the root container allows for edit
        /// </summary>
        bool CanEdit();


    }
}
