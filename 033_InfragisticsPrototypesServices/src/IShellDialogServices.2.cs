namespace Infragistics.Prototypes.Services
{
    using Infragistics.Prototypes.Model;
    using Model.Ide;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provides set of methods to show application level complicated dialogs or pop-ups to the user.
    /// </summary>
    public interface IShellDialogServices
    {
        /// <summary>
        /// Shows the dialog listing unsaved items of a project before closing or saving.
        /// allProjectOpenItems is passed with unsavedItems so the dialog can act on the whole
        /// project, and documentPrefixResolver maps each DocumentType to a display prefix. The
        /// three flags tell the dialog whether a close action, an environment shutdown or a save-as
        /// led to it.
        /// </summary>
        void ShowUnsavedDocumentsWindow(Project project, IEnumerable<OpenItem> unsavedItems, 
            IEnumerable<OpenItem> allProjectOpenItems, Action<UnsavedDocumentsResultEventArgs> callback, 
            // Shell dialog services reason for being should be displaying UX and abstracts common logic the shell performs for the user such.
            // The document item on what basis callers invoke the dialog is not important and should no be considered..
            bool invokedFromCloseAction,
            Func<DocumentType, string> documentPrefixResolver,
            bool closingEnvironment,
            bool invokedFromSaveAsAction);

        /// <summary>
        /// Shows the shortcuts help dialog.
        /// </summary>
        void ShowShortcutsHelpDialog();

        /// <summary>
        /// Warns the user about the version of a project being opened. The confirm callback runs to
        /// proceed and the cancel callback to abort, so exactly one of the two is expected to
        /// continue the open flow.
        /// </summary>
        void ShowOpenProjectVersionWarningWindow(Action confirm, Action cancel);

        /// <summary>
        /// Shows the window listing recovered documents and invokes the callback once the user
        /// dismisses it.
        /// </summary>
        void ShowRecoveredDocumentsWindow(Action callback);
    }

}
