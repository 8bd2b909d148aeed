/*
 * Opens the shell's dialogs and popups for callers and turns their choices into simple callbacks.
 * Each method passes its arguments on to a dialog's static Show or ShowDialog. Several calls are
 * wrapped in UIElementExtensions.RunOnUi. The move-error and rename methods build a folder label,
 * a message and a list of names for ProjectManagementConflictDialog. Shell services come from a
 * factory on first use, and disposing closes any unsaved-documents windows still open.
 */
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.ApplicationMenu;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Shell.ProjectHome.Popups;
using Infragistics.Prototypes.Shell.UnsavedItems;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Shell.Services
{
    public sealed class ShellDialogServices : IShellDialogServices, IDisposable
    {
        /// <summary>
        /// The constructor stores this factory but does not call it. The ShellServices property
        /// calls it on first access and caches the result in _shellServices.
        /// </summary>
        private readonly Func<IShellServices> _shellServicesFactory;

        private readonly IThumbnailServices _thumbnailServices;

        private IShellServices _shellServices;
        private IEventAggregator _eventAggregator;

        public ShellDialogServices(
            Func<IShellServices> shellServicesFactory,
            IThumbnailServices thumbnailServices,
            IEventAggregator eventAggregator)
        {
            _shellServicesFactory = shellServicesFactory;
            _thumbnailServices = thumbnailServices;
            _eventAggregator = eventAggregator;
        }

        private IShellServices ShellServices
        {
            // This is lazy initialisation. If the factory returns null, the field stays null and
            // the factory is called again on the next access.
            get { return _shellServices ?? (_shellServices = _shellServicesFactory()); }
        }


        public void ShowOpenProjectVersionWarningWindow(Action confirm, Action cancel)
        {
            OpenProjectVersionWarning.ShowDialog(confirm, cancel);
        }

        public void ShowUnsavedDocumentsWindow(Project project, IEnumerable<OpenItem> unsavedItems, IEnumerable<OpenItem> allProjectOpenItems, Action<UnsavedDocumentsResultEventArgs, Action<SaveResult>> callback, bool invokedFromCloseAction, Func<DocumentType, string> documentPrefixResolver, bool closingEnvironment = false, bool invokedFromSaveAsAction = false)
        {
            // ShellServices is read twice here. The first read creates and caches the instance, so
            // both arguments come from the same object.
            UnsavedDocumentsWindow.Show(this.ShellServices, this.ShellServices.FolderPicker, _thumbnailServices, documentPrefixResolver, project, unsavedItems, allProjectOpenItems, callback, invokedFromCloseAction, closingEnvironment, invokedFromSaveAsAction);
        }

        public void ShowRecoveredDocumentsWindow(Action callback)
        {
            DocumentsRecoveredDialog.ShowDialog(callback);
        }

        public void ShowUpdateScreensDialog(ReferenceCountResult result, Action<UpdateScreensResult> callback)
        {
            // The dialog is run through RunOnUi, the same as the other result-producing dialogs
            // below. The callback is handed to the dialog, which invokes it; this method never
            // calls it.
            UIElementExtensions.RunOnUi(() => UpdateScreensDialog.ShowDialog(result, callback), false);
        }

        public void ShowDeleteScreenpartsDialog(ReferenceCountResult result, Action<DeleteScreenpartsResult> callback)
        {
            UIElementExtensions.RunOnUi(() => DeleteScreenpartsDialog.ShowDialog(result, callback), false);
        }

        public void ShowRefreshConflicts(RefreshResult result, Action<RefreshConflictsResult> callback)
        {
            // ToList runs inside the lambda, so the conflicted documents are enumerated when
            // RunOnUi executes it, not when this method is called.
            UIElementExtensions.RunOnUi(() => RefreshConflictsDialog.Show(callback, result.ConflictedDocuments.ToList(), _eventAggregator), false);
        }

        public void ShowUndoDeleteErrorDialog(List<string> notRestoredFiles)
        {
            UIElementExtensions.RunOnUi(() => UndoDeleteErrorDialog.Show(notRestoredFiles), false);
        }

        public void ShowShortcutsHelpDialog()
        {
            HelpShortcutsDialog.ShowDialog();
        }

        public void ShowMoveErrorMustSaveNewDialog(File targetFile)
        {
            // A file directly in the project root is labelled "\". For example, the message then
            // reads "The following file already exists in \ folder:". For a file inside a folder,
            // the label is that folder's name.
            var folderName = targetFile.ParentFolder is Project ? @"\" : (targetFile.ParentFolder as Folder).Name;
            UIElementExtensions.RunOnUi(() => 
            ProjectManagementConflictDialog.Show(
                $"The following file already exists in {folderName} folder:",
                SR.ProjectManagement_Ok,
                string.Empty, 
                (PopupMessageResultEventArgs x) => 
                {
                    // The result is ignored: this dialog only informs and offers a single OK
                    // button.
                    return;
                }, 
                folderName, 
                new List<string> { targetFile.Content.Source },
                "To overwrite it, save the new file before moving.",
                false,
                null), 
                false
            );

        }
        public void ShowMoveErrorFilesAlreadyExistsInTargetFolderDialog(List<File> files)
        {
            // The folder label comes from the first file only, so the list must be non-empty,
            // because First throws on an empty sequence. Every listed file is reported as being in
            // that one folder.
            var folderName = files.First().ParentFolder is Project ? @"\" : (files.First().ParentFolder as Folder).Name;
            UIElementExtensions.RunOnUi(() =>
            ProjectManagementConflictDialog.Show(
                SR.ProjectManagement_MovingScreens(folderName),
                SR.ProjectManagement_Ok,
                string.Empty,
                (PopupMessageResultEventArgs x) =>
                {
                    return;
                },
                folderName,
                files.Select(x => x.Content.Source).ToList(),
                SR.ProjectManagement_MovingScreensTip(folderName),
                false,
                null),
                false
            );
        }
        public void ShowMoveErrorFilesAreNotAvailable(IEnumerable<File> files)
        {
            // The files are listed by name; the move is refused as a whole, so there is nothing to
            // choose and the callback does nothing.
            var names = files.Select(x => x.Name).ToList();
            // Unlike the other move errors, no folder name is passed; the list shows file names
            // rather than content sources.
            UIElementExtensions.RunOnUi(() =>
            ProjectManagementConflictDialog.Show(
                "The following files are in use by another program and could not be moved:",
                SR.ProjectManagement_Ok,
                string.Empty,
                (PopupMessageResultEventArgs x) => { },
                string.Empty,
                names,
                "Close them in the other program and try again.",
                false,
                null),
                false
            );
        }

        public void ShowFolderRenameSucceessDialog(RenameResult result, int renamedCount)
        {
            // Lists the renamed documents by their new names.
            var names = result.SucceededDocuments.Select(x => x.Item2.GetDisplayName()).ToList();
            // The renamedCount argument, not the number of listed names, decides the wording. A
            // count of 1 gives "1 document was updated", and 3 gives "3 documents were updated".
            // The two numbers come from separate arguments and are not checked against each other.
            UIElementExtensions.RunOnUi(() =>
            ProjectManagementConflictDialog.Show(
                renamedCount == 1
                    ? "The folder was renamed and 1 document was updated to refer to it:"
                    : $"The folder was renamed and {renamedCount} documents were updated to refer to it:",
                SR.ProjectManagement_Ok,
                string.Empty,
                (PopupMessageResultEventArgs x) => { },
                string.Empty,
                names,
                null,
                false,
                null),
                false
            );
        }

        public void ShowMoveErrorOverwriteConfirmationDialog(File targetFile, bool isTargetFileOpen, Action<ConfirmCancelDialogResult> callback)
        {
            var folderName = targetFile.ParentFolder is Project ? @"\" : (targetFile.ParentFolder as Folder).Name;
            // Suppose the target file sits in folder "Screens" and is open. The message is then
            // "The following file already exists in Screens folder (and is open):", and the OK
            // button reads "Close and Overwrite".
            var message = $"The following file already exists in {folderName} folder" + (isTargetFileOpen ? " (and is open)" : "") + ":";
            UIElementExtensions.RunOnUi(() =>
            ProjectManagementConflictDialog.Show(message,
                isTargetFileOpen ? "Close and Overwrite" : "Overwrite",
                "Cancel",
                (PopupMessageResultEventArgs dialogResult) =>
                {
                    // Only IsOk maps to Confirm, and any other outcome reports Cancel. So each
                    // time the dialog reports a result, the callback runs exactly once.
                    if (dialogResult.IsOk)
                    {
                        callback(ConfirmCancelDialogResult.Confirm);
                    }
                    else
                    {
                        callback(ConfirmCancelDialogResult.Cancel);
                    }
                },
                folderName,
                new List<string> { targetFile.Content.Source },
                "Do you want to overwrite it ? Note that you cannot undo this operation.",
                false,
                null), false);
        }
        /// <summary>
        /// This follows the same flow as ShowMoveErrorOverwriteConfirmationDialog. The difference
        /// is that the reference-count result goes to the dialog as its last argument, where the
        /// file version passes null.
        /// </summary>
        public void ShowMoveErrorOverwriteScreenPartConfirmationDialog(File targetScreenpart, bool isTargetFileOpen, ReferenceCountResult screenPartReferenceCountResult, Action<ConfirmCancelDialogResult> callback)
        {
            var folderName = targetScreenpart.ParentFolder is Project ? @"\" : (targetScreenpart.ParentFolder as Folder).Name;
            // The message is built the same way as for plain files, with " (and is open)" added
            // only when the target is open.
            var message = $"The following screenpart already exists in {folderName} folder " + (isTargetFileOpen ? "(and is open)" : "") + ":";
            UIElementExtensions.RunOnUi(() =>
            ProjectManagementConflictDialog.Show(message,
                isTargetFileOpen ? "Close and Overwrite" : "Overwrite",
                "Cancel",
                (PopupMessageResultEventArgs dialogResult) =>
                {
                    if (dialogResult.IsOk)
                    {
                        callback(ConfirmCancelDialogResult.Confirm);
                    }
                    else
                    {
                        callback(ConfirmCancelDialogResult.Cancel);
                    }
                },
                folderName,
                new List<string> { targetScreenpart.Content.Source },
                "Overwriting this screenpart may cause your prototype to stop working correctly, especially if your prototype depends on screenpart interactions.\n\nDo you want to overwrite it ? Note that you cannot undo this operation. \n\n",
                false,
                screenPartReferenceCountResult), false);

        }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through an
        /// IDisposable reference.
        /// </summary>
        void IDisposable.Dispose()
        {
            // OpenInstances is copied with ToList, so the loop works over a snapshot and is not
            // affected by changes CloseCurrent makes to the collection.
            var unsavedDocumentsWindows = UnsavedDocumentsWindow.OpenInstances.ToList();
            foreach (var unsavedDocumentsWindow in unsavedDocumentsWindows)
            {
                unsavedDocumentsWindow.CloseCurrent();
            }
        }
    }
}
