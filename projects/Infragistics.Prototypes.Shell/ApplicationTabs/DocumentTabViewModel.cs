/*
 * A view model for one document tab in the shell. It wraps an OpenItem and exposes its header,
 * tooltip, dirty marker and editor control for binding, and it supports inline renaming through
 * IEditableText. A rename runs in two steps: ValidateEditableText arms _isUpdatingHeader when the
 * text passes every check, and only then does the Header setter ask the shell services to rename
 * the file. When that finishes, the tab refreshes its notifications on the UI thread. While bound,
 * the tab listens to the item's PropertyChanged and to five aggregator events, and OnUnbind
 * detaches all of them and clears its references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using DocumentActionEventArgs = Infragistics.Prototypes.Services.Events.DocumentActionEventArgs;
using JetBrains.Annotations;

namespace Infragistics.Prototypes.Shell.ApplicationTabs
{
    /// <summary>
    /// Shares state with its ProjectTabViewModel: it reads and removes itself from that tab's
    /// Documents list, asks it to refresh its header, and delegates the close-all commands to it.
    /// </summary>
    public class DocumentTabViewModel : ViewModelBase, IEditableText
    {
        private readonly ActiveTabServices _activeTabServices;
        private readonly ProjectTabViewModel _projectTabViewModel;
        private readonly IShellServices _services;
        private FrameworkElement _content;
        private string _header;
        private OpenItem _openItem;
        /// <summary>
        /// Set only by a successful ValidateEditableText and cleared in the rename callback, so
        /// assigning Header without a prior passing validation changes only the local text.
        /// </summary>
        private bool _isUpdatingHeader;
        private bool _isRenaming;
        private bool _isActive;
        /// <summary>
        /// Set at the start of OnUnbind so that Content does not build a placeholder TextBlock once
        /// OpenItem has been cleared.
        /// </summary>
        private bool _unbinding;
        private bool _isFixingInteractions;

        /// <summary>
        /// The OpenItem setter subscribes to the item only if the view model is already bound;
        /// otherwise OnBind does the subscribing.
        /// </summary>
        public DocumentTabViewModel(OpenItem openItem, IShellServices services, Action<DocumentTabViewModel> onClose, ActiveTabServices activeTabServices, ProjectTabViewModel projectTabViewModel)
        {            
            _services = services;
            _activeTabServices = activeTabServices;
            OpenItem = openItem;
            CloseCommand = new RelayCommand(() => onClose(this));
            ClickCommand = new RelayCommand(() => OnClick(this));
            _projectTabViewModel = projectTabViewModel;
            _unbinding = false;
        }

        /// <summary>
        /// Header-only tab: it has no services, item or project tab, and ClickCommand stays null,
        /// so Content yields a placeholder TextBlock built from the header.
        /// </summary>
        public DocumentTabViewModel(string header, Action<DocumentTabViewModel> onClose)
        {
            _header = header;
            CloseCommand = new RelayCommand(() => onClose(this));
        }

        public ProjectTabViewModel ProjectTabViewModel
        {
            get
            {
                return _projectTabViewModel;
            }
        }

        public OpenItem OpenItem
        {
            get
            {
                return _openItem;
            }
            set
            {
                // The old item is detached before the swap so it no longer drives DirtyFlag, and
                // the header is reset to the new item's name, or to empty for null, without
                // raising a notification.
                if (IsBound && _openItem != null)
                {
                    _openItem.PropertyChanged -= OnOpenItemPropertyChanged;
                }

                _openItem = value;

                if (IsBound && _openItem != null)
                {
                    _openItem.PropertyChanged += OnOpenItemPropertyChanged;
                }

                _header = OpenItem != null ? OpenItem.Name : string.Empty;
            }
        }

        public bool IsRecovered
        {
            get
            {
                return OpenItem != null && OpenItem.File.IsRecovered;
            }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // The guard skips redundant notifications; only activation (true) is reported to
                // ActiveTabServices, while deactivation just raises the change.
                if(_isActive != value)
                {
                    _isActive = value;    
                    if(value)
                    {
                        _activeTabServices.ActivateDocument(this);
                    }

                    RaisePropertyChanged("IsActive");
                }                
            }
        }

        public bool IsRenamable {
            get
            {
                return true;
            }
        }

        public string Header
        {
            get
            {
                // Reading the header has a side effect: while an item is open, every read asks the
                // project tab to refresh its own header.
                if (OpenItem != null)
                {
                    _projectTabViewModel.UpdateHeader();
                    return _header;
                }

                return _header;
            }
            set
            {
                _header = value;

                // The new file name is the header text followed by the extension string registered
                // for the document type. IsFixingInteractions stays true until the rename callback
                // runs on the UI thread, which disarms the flag and raises the three
                // header-related notifications.
                if (_isUpdatingHeader)
                {
                    IsFixingInteractions = true;
                    Services.Rename(OpenItem, _header+Services.GetFileExtension(OpenItem.DocumentType).Extension, result => UIElementExtensions.RunOnUi(() =>
                                                                                      {
                                                                                          IsFixingInteractions = false;
                                                                                          _isUpdatingHeader = false;
                                                                                          RaisePropertyChanged("Header");
                                                                                          RaisePropertyChanged("HeaderTooltip");
                                                                                          RaisePropertyChanged("DirtyFlag");
                                                                                      }, false), true);                    
                }
            }
        }

        /// <summary>
        /// The setter reports EditableText at once, but the Header notifications come only after
        /// the rename completes.
        /// </summary>
        public string EditableText
        {
            get { return Header; }
            set
            {
                Header = value;
                RaisePropertyChanged("EditableText");
            }
        }

        /// <summary>
        /// Handlers are discarded, so this event is never raised.
        /// </summary>
        public event EventHandler<EditableTextValidationFailedEventArgs> EditableTextAlternativeValidationFailed
        {
            add { /* do nothing */ }
            remove { /* do nothing */ }
        }

        [LocalizationRequired(false)]
        public string HeaderTooltip
        {
            get
            {
                // There are three cases: recovered files show the relative path plus the
                // auto-recover note, new files show only the relative path, and all others show
                // File.Tooltip. TrimStart removes every leading character that appears in the
                // separator string, and the dirty marker is appended in each case.
                if (OpenItem != null)
                {
                    if (OpenItem.File.IsRecovered)
                    {
                        return OpenItem.File.RelativePath.TrimStart(FileExtensions.Separator.ToCharArray()) + " " + SR.AutoRecover_Tooltip + " " + DirtyFlag;
                    }

                    if (OpenItem.IsNew)
                    {
                        return OpenItem.File.RelativePath.TrimStart(FileExtensions.Separator.ToCharArray()) + " " + DirtyFlag;
                    }

                    return OpenItem.File.Tooltip + " " + DirtyFlag;
                }
            
                return string.Empty;
            }
        }

        public string DirtyFlag
        {
            get
            {                
                if (OpenItem == null)
                {
                    return string.Empty;
                }

                // A new, never-saved document counts as dirty even when it is unmodified.
                if (!OpenItem.IsModified && !OpenItem.IsNew)
                {
                    return string.Empty;
                }

                return SR.AppTabs_DirtyFlag;
            }
        }

        [LocalizationRequired(false)]
        public FrameworkElement Content
        {
            get
            {
                // The editor control is fetched afresh on every read. Without an item, the last
                // _content is kept during unbinding, and OnUnbind sets it to null.
                if (OpenItem != null)
                {
                    _content = ((IDocumentEditor)OpenItem.DocumentEditor).EditorControl;
                }
                else
                {
                    if(!_unbinding)
                    {
                        _content = new TextBlock { Text = "Content of " + Header };
                    }
                }

                return _content;
            }
        }

        public bool IsRenaming
        {
            get
            {
                return _isRenaming;
            }
            set
            {
                _isRenaming = value;
                RaisePropertyChanged("IsRenaming");
            }
        }

        public bool IsFixingInteractions
        {
            get
            {
                return _isFixingInteractions;
            }
            set
            {
                _isFixingInteractions = value;
                RaisePropertyChanged("IsFixingInteractions");
            }
        }

        public RelayCommand CloseCommand { get; set; }
        public RelayCommand ClickCommand { get; set; }

        internal IShellServices Services
        {
            get
            {
                return _services;
            }
        }

        public void CloseAll()
        {
            _projectTabViewModel.CloseAllProjectItems(null);
        }

        public void CloseAllButThis()
        {
            _projectTabViewModel.CloseAllProjectItems(this);
        }

        public void Rename()
        {                  
            IsActive = true;

            // BeginInvoke queues the switch to rename mode behind the activation work already on
            // the dispatcher.
            Deployment.Current.Dispatcher.BeginInvoke((Action) (() => IsRenaming = true));            
        }

        /// <summary>
        /// Returns an empty string when the text is acceptable or when the view model is unbound;
        /// otherwise it returns the first failing message. The checks run in this order: empty,
        /// invalid characters, duplicate open tab, duplicate project file, then an existing file on
        /// disk. Passing all of them arms _isUpdatingHeader for the following Header assignment.
        /// </summary>
        public string ValidateEditableText(string text)
        {
            if (IsBound)
            {
                var fileExt = Services.GetFileExtension(OpenItem.DocumentType).NewFilePrefix;
                if (string.IsNullOrEmpty(text))
                {
                    return SR.AppTabs_DocNameRequired(fileExt);
                }

                if (!FileExtensions.IsValidFileName(text))
                {
                    return SR.AppTabs_DocNameNotValid(text);
                }

                var documents = _projectTabViewModel.Documents;

                // Another tab conflicts when it has the same document type and a case-insensitive
                // equal name, and either tab has no content reference or both references resolve
                // to the same absolute path.
                if (documents.Any(x => x != this && (x.OpenItem.ContentReference == null || OpenItem.ContentReference == null || FileExtensions.GetAbsolutePath(x.OpenItem.ContentReference.ToString()) == FileExtensions.GetAbsolutePath(OpenItem.ContentReference.ToString())) && x.OpenItem.DocumentType == OpenItem.DocumentType && x.OpenItem.Name.ToLowerSafe() == text.ToLowerSafe()))
                {
                    return SR.AppTabs_DocNameAlreadyInUse(fileExt, text);
                }

                string pathWithoutExtension = OpenItem.File.Content.ToString().TrimEnd((OpenItem.File.Name + OpenItem.File.Extension).ToCharArray());

                var newDocRef = new DocRef(pathWithoutExtension + text + OpenItem.File.Extension);

                // Any project file at the proposed path other than this document's own file means
                // the name is taken.
                var file = _projectTabViewModel.Project.GetFile(newDocRef, false);

                if (file != null && file != OpenItem.File)
                {
                    return SR.AppTabs_DocNameAlreadyInUse(fileExt, text);
                }
                

                var project = OpenItem.Project;
                // Only for a new file inside an already saved project, a file already present on
                // disk at the target path also blocks the name.
                if (project != null && !project.IsNew && OpenItem.File.IsNew && System.IO.File.Exists(newDocRef.FullName))
                {
                    return SR.AppTabs_DocNameAlreadyInUseOnDisk(fileExt, text);
                }

                _isUpdatingHeader = true;
            }

            return string.Empty;
        }

        /// <summary>
        /// Matches the event by content reference and adopts the saved document. When bound, the
        /// OpenItem setter moves the PropertyChanged subscription to it, and IsRecovered is
        /// re-raised because saving can change the recovered state.
        /// </summary>
        public void OnDocumentSaved(DocumentActionEventArgs documentActionEventArgs)
        {
            if (OpenItem.Content == documentActionEventArgs.Document.Content)
            {
                OpenItem = documentActionEventArgs.Document;
                UpdateHeader();
                RaisePropertyChanged("IsRecovered");
            }
        }

        public void OnDocumentClosed(DocumentActionEventArgs documentActionEventArgs)
        {
            // A tab that its project already closed (and unbound, clearing OpenItem) during this same event ignores it.
            if (OpenItem != null && OpenItem.Content == documentActionEventArgs.Document.Content)
            {
                // The project header is refreshed and this tab is removed from the project's list
                // before unbinding, because Unbind clears OpenItem.
                _projectTabViewModel.UpdateHeader();
                _projectTabViewModel.Documents.Remove(this);
                Unbind();
            }
        }

        public void OnDocumentRenamed(DocumentRenamedEventArgs obj)
        {
            // Matches by file reference; renames of other files are ignored.
            if (obj.File == OpenItem.File)
            {
                UpdateHeader();
            }
        }

        /// <summary>
        /// Every subscription made here has a matching removal in OnUnbind.
        /// </summary>
        protected override void OnBind()
        {
            base.OnBind();
            if (OpenItem != null)
            {
                OpenItem.PropertyChanged += OnOpenItemPropertyChanged;
            }


            if (Services != null)
            {
                Services.EventAggregator.GetEvent<DocumentSavedEvent>().Subscribe(OnDocumentSaved);
                Services.EventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosed);
                Services.EventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(OnDocumentRenamed);
                Services.EventAggregator.GetEvent<HomeOperationEndedEvent>().Subscribe(OnHomeOperationEnded);
                Services.EventAggregator.GetEvent<RefreshRepositoryEndedEvent>().Subscribe(OnRefreshRepositoryEnded);
            }
        }

        protected override void OnUnbind()
        {
            // Set first so that any Content read during teardown does not create a placeholder.
            _unbinding = true;

            if (OpenItem != null)
            {
                OpenItem.PropertyChanged -= OnOpenItemPropertyChanged;
            }

            if (Services != null)
            {
                Services.EventAggregator.GetEvent<DocumentSavedEvent>().Unsubscribe(OnDocumentSaved);
                Services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(OnDocumentClosed);
                Services.EventAggregator.GetEvent<DocumentRenamedEvent>().Unsubscribe(OnDocumentRenamed);
                Services.EventAggregator.GetEvent<HomeOperationEndedEvent>().Unsubscribe(OnHomeOperationEnded);
                Services.EventAggregator.GetEvent<RefreshRepositoryEndedEvent>().Unsubscribe(OnRefreshRepositoryEnded);
            }

            
            // Going through the setter also resets _header to an empty string.
            OpenItem = null;
            CloseCommand = null;
            ClickCommand = null;
            _content = null;
            
        }

        private void UpdateHeader()
        {
            // Runs on the UI thread, re-reads the name from the item when one is still open, then
            // notifies both header bindings.
            UIElementExtensions.RunOnUi(() =>
                                            {
                                                if (OpenItem != null)
                                                {
                                                    _header = OpenItem.Name;
                                                }

                                                RaisePropertyChanged("Header");
                                                RaisePropertyChanged("HeaderTooltip");
                                            }, false);
        }

        /// <summary>
        /// Any property change on the item re-evaluates the dirty marker and the project tab's
        /// header.
        /// </summary>
        private void OnOpenItemPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            RaisePropertyChanged("DirtyFlag");
            _projectTabViewModel.UpdateHeader();
        }

        private void OnClick(DocumentTabViewModel documentTabViewModel)
        {
            if (documentTabViewModel != null)
            {
                // Publishes the tab's current item so listeners can select that document.
                _services.EventAggregator.GetEvent<DocumentSelectedEvent>().Publish(new DocumentActionEventArgs(documentTabViewModel.OpenItem));
            }
        }

        private void OnHomeOperationEnded(EventArgs obj)
        {
            UpdateHeader();
            return;
        }

        private void OnRefreshRepositoryEnded(RefreshResult obj)
        {
            // Only re-raises the notifications and does not re-read the name from the item, unlike
            // UpdateHeader.
            UIElementExtensions.RunOnUi(() =>
                {
                    RaisePropertyChanged("Header");
                    RaisePropertyChanged("HeaderTooltip");
                    RaisePropertyChanged("DirtyFlag");

                }, false);
        }
    }
}
