/*
 * Opens the shell's dialogs by handing callers' callbacks straight to static dialog helpers. Only
 * the unsaved-documents window needs the shell services, which are created from a factory on first
 * use and then cached. Disposing closes every unsaved-documents window still listed as open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.ApplicationMenu;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Shell.UnsavedItems;

namespace Infragistics.Prototypes.Shell.Services
{
    public sealed class ShellDialogServices : IShellDialogServices, IDisposable
    {
        private readonly Func<IShellServices> _shellServicesFactory;
        private readonly IThumbnailServices _thumbnailServices;

        public ShellDialogServices(Func<IShellServices> shellServicesFactory, IThumbnailServices thumbnailServices)
        {
            _shellServicesFactory = shellServicesFactory;
            _thumbnailServices = thumbnailServices;
        }

        private IShellServices _shellServices;

        private IShellServices ShellServices
        {
            get
            {
                // The first read calls the factory and stores its result. If the factory returns
                // null, the next read calls it again.
                return _shellServices ?? (_shellServices = _shellServicesFactory());
            }
        }

        public void ShowOpenProjectVersionWarningWindow(Action confirm, Action cancel)
        {
            OpenProjectVersionWarning.ShowDialog(confirm, cancel);
        }

        public void ShowUnsavedDocumentsWindow(Project project, IEnumerable<OpenItem> unsavedItems, IEnumerable<OpenItem> allProjectOpenItems, Action<UnsavedDocumentsResultEventArgs> callback, bool invokedFromCloseAction, Func<DocumentType, string> documentPrefixResolver, bool closingEnvironment = false, bool invokedFromSaveAsAction = false)
        {
            // The argument order differs from this method's parameters: the two services come
            // first, and the prefix resolver moves ahead of project.
            UnsavedDocumentsWindow.Show(
                ShellServices,
                _thumbnailServices,
                documentPrefixResolver,
                project,
                unsavedItems,
                allProjectOpenItems,
                callback,
                invokedFromCloseAction,
                closingEnvironment,
                invokedFromSaveAsAction
            );
        }
        public void ShowRecoveredDocumentsWindow(Action callback)
        {
            DocumentsRecoveredDialog.ShowDialog(callback);
        }
        public void ShowShortcutsHelpDialog()
        {
            HelpShortcutsDialog.ShowDialog();
        }
        /// <summary>
        /// This is an explicit implementation, so callers reach it only through an IDisposable
        /// reference.
        /// </summary>
        void IDisposable.Dispose()
        {
            // Copies the open instances first, so the loop walks a fixed list even if closing an
            // instance changes OpenInstances.
            var instances = UnsavedDocumentsWindow.OpenInstances.ToList();
            foreach (var instance in instances)
            {
                instance.CloseCurrent();
            }
        }
    }
}
