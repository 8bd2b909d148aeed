/*
 * View model for one row of an unsaved-documents dialog: it wraps an open item and exposes its
 * editable name, target save folder, thumbnail, device label, and discard and hover commands.
 * Assigning Item derives Name, ThumbnailImage and RelativePath, and setting RelativePath in turn
 * derives FullPath from the parent's Folder. Most read-only flags read state from the parent
 * (CanSave, Folder, and which action opened the dialog), so a parent is required. OnBind
 * subscribes to document-rename events so Name follows renames elsewhere, and OnUnbind removes
 * that subscription.
 */
using System;
using System.Windows.Media;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Activation;
using PrototypesSR = Infragistics.Prototypes.Shell.SR;

namespace Infragistics.Prototypes.Shell.UnsavedItems
{
    public class UnsavedDocumentItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Folder suggested for new screen parts that would otherwise be saved at the root; see
        /// SuggestedDeviceFolder.
        /// </summary>
        public const string DefaultScreenPartsFolder = "Screenparts";
        private readonly UnsavedDocumentsViewModel _parent;
        private readonly DelegateCommand<object> _mouseEnterCommand;
        private readonly DelegateCommand<object> _mouseLeaveCommand;
        private readonly IThumbnailServices _thumbnailServices;
        private OpenItem _item;
        private string _relativePath;
        private bool _isDiscarded;
        private string _name;
        private bool _isHovered;
        private IShellServices _services;
        private bool _isChangeFolderEnabled;

        /// <summary>
        /// Chains to the parent-only constructor first so the commands and _parent exist, and
        /// stores the services before assigning Item, because the Item setter calls
        /// _thumbnailServices and RelativePath reads _parent.
        /// </summary>
        public UnsavedDocumentItemViewModel(IThumbnailServices thumbnailServices, IShellServices services, OpenItem unsavedItem, UnsavedDocumentsViewModel parent) : this(parent)
        {
            _thumbnailServices = thumbnailServices;
            _services = services;

            Item = unsavedItem;

            Bind();
        }

        /// <summary>
        /// Leaves _thumbnailServices and _services unset and does not call Bind, so Item must not
        /// be assigned on an instance built only through this constructor.
        /// </summary>
        public UnsavedDocumentItemViewModel(UnsavedDocumentsViewModel parent)
        {
            _mouseEnterCommand = new DelegateCommand<object>(OnMouseEnter);
            _mouseLeaveCommand = new DelegateCommand<object>(OnMouseLeave);
            DiscardCommand = new RelayCommand(OnDiscardItem);
            IsChangeFolderEnabled = true;
            _parent = parent;
        }

        public RelayCommand DiscardCommand { get; set; }

        public bool IsDiscarded
        {
            get { return _isDiscarded; }
            set
            {
                // The parent's CanSave is re-raised so bindings to it are re-read once this row's
                // discarded state changes.
                _isDiscarded = value;
                _parent.RaisePropertyChanged("CanSave");
                RaisePropertyChanged("IsDiscarded");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // The value is stored and announced before it is checked, so an invalid name stays
                // in _name while the thrown exception carries the message. The checks run in
                // order: empty, then reserved word, and otherwise invalid characters.
                _name = value;
                RaisePropertyChanged("Name");

                if (!_name.IsValidFileName())
                {
                    if (string.IsNullOrEmpty(_name))
                        throw new Exception(SR.UnsavedDialog_ErrorDocumentNameEmpty);

                    if (_name.IsReservedWord())
                        throw new Exception(SR.UnsavedDialog_ErrorDocumentNameWordsNotValid(FileExtensions.PrintReservedWords(" ")));

                    throw new Exception(SR.UnsavedDialog_ErrorDocumentNameCharsNotValid(FileExtensions.PrintReservedChars(" ")));
                }
            }
        }

        public string PathTooltip
        {
            // A path equal to the bare separator is the project root and is shown as the localized
            // root-folder label.
            get { return _relativePath != FileExtensions.Separator ? _relativePath : SR.ProjectTree_RootFolder(FileExtensions.Separator); }
        }

        public string RelativePath
        {
            get { return _relativePath; }
            set
            {
                _relativePath = value;

                // For loose-file projects closed from the close action, the relative path already
                // holds the absolute folder (see GetRelativePath), so it is used as FullPath
                // unchanged. Otherwise the parent's Folder is prefixed: with Folder F and a
                // relative path of S+"Phone"+S, where S is the separator, FullPath is
                // F+S+"Phone"+S. With no parent, FullPath is left as it was.
                if (_parent != null && _parent.Project != null && _parent.Project.IsForLooseFiles && _parent.InvokedFromCloseAction)
                {
                    FullPath = _relativePath;
                }
                else if (_parent != null)
                {
                    FullPath = _parent.Folder + _relativePath;
                }
                RaisePropertyChanged("RelativePath");
                RaisePropertyChanged("PathTooltip");
            }
        }

        public string RelativePathWithSeparator
        {
            get
            {
                // Appends the separator only when it is missing, so the result always ends with
                // exactly one trailing separator.
                return RelativePath.EndsWith(FileExtensions.Separator, StringComparison.Ordinal) ? _relativePath : _relativePath + FileExtensions.Separator;
            }
        }

        public string FullPath { get; private set; }

        public string FullPathWithSeparator
        {
            get
            {
                return FullPath.EndsWith(FileExtensions.Separator, StringComparison.Ordinal) ? FullPath : FullPath + FileExtensions.Separator;
            }
        }

        public ImageSource ThumbnailImage { get; set; }

        public DelegateCommand<object> MouseEnterCommand
        {
            get { return _mouseEnterCommand; }
        }

        public DelegateCommand<object> MouseLeaveCommand
        {
            get { return _mouseLeaveCommand; }
        }

        public OpenItem Item
        {
            get { return _item; }
            set
            {
                _item = value;
                // Order matters: _item is set first because GetRelativePath reads _item. If Name
                // throws on an invalid file name, the thumbnail and path are not updated.
                Name = _item.File.NameWithoutExtension;
                ThumbnailImage = _thumbnailServices.GetThumbnail(_item.ContentReference, new ThumbnailRenderOptions(ThumbnailSize.Medium));
                RelativePath = GetRelativePath(_item);
            }
        }

        public bool IsEnabled
        {
            get
            {
                // Name and folder are editable only when the parent can save and either the dialog
                // came from Save As or the item has never been saved.
                return _parent.CanSave && (_parent.InvokedFromSaveAsAction || (_item != null && _item.IsNew));
            }
        }

        public bool IsChangeFolderEnabled
        {
            get { return IsEnabled && _isChangeFolderEnabled; }
            set
            {
                _isChangeFolderEnabled = value;
                RaisePropertyChanged("IsChangeFolderEnabled");
            }
        }

        public bool CanDiscard
        {
            get
            {
                // Discarding is offered only when a document is being closed or the whole
                // environment is closing.
                if (!_parent.InvokedFromCloseAction && !_parent.ClosingEnvironment)
                {
                    return false;
                }
                return true;
            }
        }

        [LocalizationRequired(false)]
        public bool IsHovered
        {
            get
            {
                return _isHovered;
            }
            set { SetValue(ref _isHovered, value); }
        }

        public string DeviceDisplayName
        {
            get
            {
                var device = PageDevice;
                // PageDevice is non-null only when Content is a Page, so the cast is safe. Other
                // items fall back to Device.
                return device == null ? Device : device.GetDeviceDescriptionForViewport(((Page)Item.Content).Content.Viewbox.ActualSize);
            }
        }

        public string Device
        {
            get
            {
                if (Item.File.IsStoryboard)
                {
                    return "Storyboard";
                }
                if (Item.File.IsScreenPart)
                {
                    return "Screenpart";
                }
                var device = PageDevice;
                return device != null ? device.Name : string.Empty;
            }
        }

        public string SuggestedDeviceFolder
        {
            get
            {
                // No suggestion is made for saved items, generic-device or storyboard items, or
                // when chromes are not supported.
                if (!Item.IsNew || Device == PrototypesSR.DeviceGeneric || Item.File.IsStoryboard || !Features.SupportsChromes())
                {
                    return string.Empty;
                }
                var folder = GetAbsolutePath(_item);
                // A device folder is suggested only for items of a new project or items sitting at
                // the parent's root, which MakeRelativePath reports as the bare separator.
                if ((Item.IsNew && Item.Project.IsNew) || _parent.Folder.MakeRelativePath(folder) == FileExtensions.Separator)
                {
                    if (Item.File.IsScreenPart)
                    {
                        return DefaultScreenPartsFolder + FileExtensions.Separator;
                    }
                    var device = PageDevice;
                    // For example, a device whose DefaultFolderName is "Phone" yields "Phone"+S. A
                    // device without a default folder yields an empty string.
                    if (device != null && !string.IsNullOrEmpty(device.DefaultFolderName))
                    {
                        return device.DefaultFolderName + FileExtensions.Separator;
                    }
                }
                return string.Empty;
            }
        }

        private Device PageDevice
        {
            get
            {
                var page = Item.Content as Page;
                // Looks up the device by the page's device id. Non-page content has no device.
                return page == null ? null : Devices.Get(page.Device.Id);
            }
        }

        public void OnDocumentRenamed(DocumentRenamedEventArgs documentActionEventArgs)
        {
            // Rename events for every document arrive here, so those for other files are ignored.
            if (_item == null || !Equals(documentActionEventArgs.File, _item.File)) return;
            Name = documentActionEventArgs.File.NameWithoutExtension;
        }

        internal void ParentFolderUpdated()
        {
            // Recomputes the path from the suggestion rules. Going through the RelativePath setter
            // also rebuilds FullPath against the parent's new Folder.
            RelativePath = GetSuggestedFolder(Item);
        }

        protected override void OnBind()
        {
            if (_services != null)
            {
                _services.EventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(OnDocumentRenamed);
            }
        }

        protected override void OnUnbind()
        {
            if (_services != null)
            {
                _services.EventAggregator.GetEvent<DocumentRenamedEvent>().Unsubscribe(OnDocumentRenamed);
            }
        }

        private string GetSuggestedFolder(OpenItem item)
        {
            // With an empty RelativeFolder and a suggested "Phone"+S, this gives S+"Phone"+S. With
            // RelativeFolder "a", it gives S+"a".
            return FileExtensions.Separator + (string.IsNullOrEmpty(item.File.RelativeFolder) ? SuggestedDeviceFolder : item.File.RelativeFolder);
        }

        private string GetRelativePath(OpenItem item)
        {
            var folder = GetAbsolutePath(_item);

            // Loose-file projects keep the absolute folder. New projects use the root for free
            // builds and storyboards, and the suggested folder otherwise. Saved projects use the
            // folder relative to the parent, with the device subfolder appended except for free
            // builds and storyboards. For example, a file at the root gives S followed by
            // "Phone"+S.
            if (item.Project.IsForLooseFiles)
            {
                return folder;
            }
            if (item.Project.IsNew)
            {
                if (AppConfig.IsFree || item.File.IsStoryboard)
                {
                    return FileExtensions.Separator;
                }
                return GetSuggestedFolder(item);
            }
            if (AppConfig.IsFree || item.File.IsStoryboard)
            {
                return _parent.Folder.MakeRelativePath(folder);
            }
            return _parent.Folder.MakeRelativePath(folder) + SuggestedDeviceFolder;
        }

        private string GetAbsolutePath(OpenItem item)
        {
            // Removes the file name and extension from the full name, leaving the containing
            // folder; for example, F+S+"Home.ext" becomes F+S.
            return item.File.FullName.Replace(item.File.NameWithoutExtension + item.File.Extension, string.Empty);
        }

        private void OnMouseEnter(object obj)
        {
            IsHovered = true;
            // Highlights this row in the parent and shows its thumbnail as the parent's current
            // preview.
            _parent.Highlight(this);
            _parent.CurrentThumbnailImage = ThumbnailImage;
        }

        private void OnMouseLeave(object obj)
        {
        }

        private void OnDiscardItem()
        {
            // The flag is set first so the parent's CanSave notification fires before the parent
            // processes the discard.
            IsDiscarded = true;
            _parent.DiscardDocument(this);
        }
    }
}
