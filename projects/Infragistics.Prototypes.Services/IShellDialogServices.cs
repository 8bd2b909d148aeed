using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Provides services to show dialogs in the IDE
    /// </summary>
    public interface IShellDialogServices
    {
        /// <summary>
        /// Allows to save all the unsaved open documents, and a close at least
        /// </summary>
        void ShowUnsavedDocumentsWindow(Project project, IEnumerable<OpenItem> unsavedItems, IEnumerable<OpenItem> allProjectOpenItems, Action<UnsavedDocumentsResultEventArgs, Action<SaveResult>> callback, bool invokedFromCloseAction, Func<DocumentType, string> documentPrefixResolver, bool closingEnvironment, bool invokedFromSaveAsAction);
        
        /// <summary>
        /// Shows the shortcuts help dialog
        /// </summary>
        void ShowShortcutsHelpDialog();

        /// <summary>
        /// Takes separate confirm and cancel actions instead of a single result argument.
        /// </summary>
        void ShowOpenProjectVersionWarningWindow(Action confirm, Action cancel);

        void ShowRecoveredDocumentsWindow(Action callback);

        /// <summary>
        /// These dialogs take a ReferenceCountResult, such as the one CountReferences returns, and
        /// report the user's choice through the callback.
        /// </summary>
        void ShowUpdateScreensDialog(ReferenceCountResult result, Action<UpdateScreensResult> callback);

        void ShowDeleteScreenpartsDialog(ReferenceCountResult result, Action<DeleteScreenpartsResult> callback);

        void ShowRefreshConflicts(RefreshResult result, Action<RefreshConflictsResult> callback);

        /// <summary>
        /// Lists the names of files that could not be restored.
        /// </summary>
        void ShowUndoDeleteErrorDialog(List<String> notRestoredFiles);

        /// <summary>
        /// Move error dialogs. The overwrite variants also receive whether the target is open, and
        /// the screenpart variant its reference count as well.
        /// </summary>
        void ShowMoveErrorFilesAlreadyExistsInTargetFolderDialog(List<File> files);
        void ShowMoveErrorMustSaveNewDialog(File targetFile);
        void ShowMoveErrorOverwriteConfirmationDialog(File file, bool isTargetFileOpen, Action<ConfirmCancelDialogResult> callback);

        void ShowMoveErrorOverwriteScreenPartConfirmationDialog(File targetScreenpart, bool isTargetFileOpen, ReferenceCountResult screenPartReferenceCountResult, Action<ConfirmCancelDialogResult> callback);

        /// <summary>
        /// Lists the files another process holds open, which refused a move.
        /// </summary>
        void ShowMoveErrorFilesAreNotAvailable(IEnumerable<File> files);

        /// <summary>
        /// Tells that a folder was renamed and how many documents had their references updated.
        /// </summary>
        void ShowFolderRenameSucceessDialog(RenameResult result, int renamedCount);
    }
}
