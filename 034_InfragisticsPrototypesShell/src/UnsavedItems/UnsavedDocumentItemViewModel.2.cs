/*
 * Holds one unsaved open document for the unsaved-items dialog: the name the user may edit, a
 * target folder and a thumbnail, all derived from the OpenItem. Setting Item fills the name,
 * thumbnail and relative path in turn. The relative path setter then builds FullPath from the
 * parent's Folder. The parent UnsavedDocumentsViewModel supplies the folder and the save, close
 * and Save As flags, and receives discard, hover and CanSave notifications. While bound, the item
 * listens for document renames so its name follows renames done elsewhere.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Infragistics.Collections;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Resources;
using Infragistics.Prototypes.Integrations;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Model.Images;

namespace Infragistics.Prototypes.Shell.UnsavedItems
{
    public class UnsavedDocumentItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Folder name suggested for new screen parts saved at the project root;
        /// SuggestedDeviceFolder appends the separator to it.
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

        /// <summary>
        /// Services are assigned before Item because the Item setter calls _thumbnailServices. Bind
        /// then subscribes to rename events.
        /// </summary>
        public UnsavedDocumentItemViewModel(IThumbnailServices thumbnailServices, IShellServices services, OpenItem unsavedItem, UnsavedDocumentsViewModel parent) : this(parent)
        {
            _thumbnailServices = thumbnailServices;
            _services = services;
            Item = unsavedItem;
            Bind();
        }

        /// <summary>
        /// Only creates the commands and stores the parent; Item, thumbnail and services stay
        /// unset, so Item must not be assigned on an instance built this way.
        /// </summary>
        public UnsavedDocumentItemViewModel(UnsavedDocumentsViewModel parent)
        {
            _mouseEnterCommand = new DelegateCommand<object>(OnMouseEnter);
            _mouseLeaveCommand = new DelegateCommand<object>(OnMouseLeave);
            DiscardCommand = new RelayCommand(OnDiscardItem);
            _parent = parent;
        }

        public RelayCommand DiscardCommand { get; set; }

        public bool IsDiscarded
        {
            get { return _isDiscarded; }
            set
            {
                _isDiscarded = value;
                // Raised on the parent so that bindings to its CanSave are read again after this
                // item's discard state changes.
                _parent.RaisePropertyChanged("CanSave");
                RaisePropertyChanged("IsDiscarded");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // The value is stored and notified before validation, so an invalid name stays set
                // while the exception reports the problem. Checks run in order: empty name, then
                // reserved word, then the invalid-characters message as the fallback.
                _name = value;
                RaisePropertyChanged("Name");

                if (!_name.IsValidFileName())
                {
                    if (string.IsNullOrEmpty(value))
                        throw new Exception(SR.UnsavedDialog_ErrorDocumentNameEmpty);
                    if (value.IsReservedWord())
                        throw new Exception(SR.UnsavedDialog_ErrorDocumentNameWordsNotValid(FileExtensions.PrintReservedWords(" ")));

                    throw new Exception(SR.UnsavedDialog_ErrorDocumentNameCharsNotValid(FileExtensions.PrintReservedChars(" ")));
                }
            }
        }

        public string PathTooltip
        {
            get
            {
                // The bare separator means the project root, so it is shown with a root-folder
                // label instead.
                if (_relativePath == FileExtensions.Separator) return SR.ProjectTree_RootFolder(FileExtensions.Separator);
                return _relativePath;
            }
        }

        public string RelativePath
        {
            get { return _relativePath; }
            set
            {
                _relativePath = value;
                // For loose files opened from a close action, GetRelativePath already returned an
                // absolute directory, so it becomes FullPath unchanged. Otherwise the path is
                // appended to the parent's Folder. With no parent, FullPath keeps its previous
                // value.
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
                if (!RelativePath.EndsWith(FileExtensions.Separator, StringComparison.Ordinal))
                    return RelativePath + FileExtensions.Separator;
                return RelativePath;
            }
        }

        public string FullPath { get; private set; }

        /// <summary>
        /// Ensures exactly one trailing separator, for callers that append a file name.
        /// </summary>
        public string FullPathWithSeparator
        {
            get
            {
                if (!FullPath.EndsWith(FileExtensions.Separator, StringComparison.Ordinal))
                    return FullPath + FileExtensions.Separator;
                return FullPath;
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
            get
            {
                return _item;
            }
            set
            {
                // Name is set first and throws on an invalid file name, which would leave the
                // thumbnail and path from the previous item.
                _item = value;
                Name = _item.File.NameWithoutExtension;
                ThumbnailImage = _thumbnailServices.GetThumbnail(_item.ContentReference, new ThumbnailRenderOptions(ThumbnailSize.Medium));
                RelativePath = GetRelativePath(_item);
            }
        }

        public bool IsEnabled
        {
            // Editing is allowed only while the parent can save, and then either in Save As mode
            // or for a document that has never been saved.
            get { return _parent.CanSave && (_parent.InvokedFromSaveAsAction || (_item != null && _item.IsNew)); }
        }

        public bool CanDiscard
        {
            get
            {
                // Discarding is offered only when the dialog comes from a close action or from the
                // environment closing.
                if (!_parent.InvokedFromCloseAction && !_parent.ClosingEnvironment) return false;
                return true;
            }
        }

        [LocalizationRequired(false)]
        public bool IsHovered
        {
            get { return _isHovered; }
            set { SetValue(ref _isHovered, value, "IsHovered"); }
        }

        public string Device
        {
            get
            {
                // Storyboard takes precedence over screen part. Any other item is labelled by its
                // page device, or empty when the content is not a Page.
                if (Item.File.IsStoryboard) return "Storyboard";
                if (Item.File.IsScreenPart) return "Screenpart";
                var pageDevice = PageDevice;
                return pageDevice != null ? pageDevice.Name : string.Empty;
            }
        }

        public string SuggestedDeviceFolder
        {
            get
            {
                // No folder is suggested for saved items, generic-device or storyboard items, or
                // when chromes are not supported.
                if(!Item.IsNew || Device == Infragistics.Prototypes.Model.Views.SR.DeviceGeneric || Item.File.IsStoryboard || !Features.SupportsChromes())
                {
                    return string.Empty;
                }

                var itemDir = GetAbsolutePath(_item);
                var rel = FileExtensions.MakeRelativePath(_parent.Folder, itemDir);
                // A folder is suggested only for new projects or when the item sits at the project
                // root. Deeper existing folders are left as chosen.
                if ((Item.IsNew && Item.Project.IsNew) || rel == FileExtensions.Separator)
                {
                    if (Item.File.IsScreenPart)
                    {
                        return DefaultScreenPartsFolder + FileExtensions.Separator;
                    }

                    var pageDevice = PageDevice;
                    if (pageDevice != null && !string.IsNullOrEmpty(pageDevice.DefaultFolderName))
                    {
                        return pageDevice.DefaultFolderName + FileExtensions.Separator;
                    }
                }
                return string.Empty;
            }
        }

        private Device PageDevice
        {
            get
            {
                // Null for content that is not a Page, such as storyboards. Otherwise the device
                // is looked up by the page's device id.
                var page = Item.Content as Page;
                if (page != null)
                {
                    return Devices.Get(page.Device.Id);
                }

                return null;
            }
        }

        public void OnDocumentRenamed(DocumentActionEventArgs documentActionEventArgs)
        {
            // Rename events for other documents are ignored by comparing files.
            if (_item == null || !Equals(documentActionEventArgs.Document.File, _item.File)) return;
            Name = documentActionEventArgs.Document.File.NameWithoutExtension;
        }

        internal void ParentFolderUpdated()
        {
            // Called after the parent's folder changes: the path is reset to the root plus the
            // suggested device folder. Because this goes through RelativePath, FullPath is rebuilt
            // from the new Folder.
            RelativePath = FileExtensions.Separator + SuggestedDeviceFolder;
        }

        protected override void OnBind()
        {
            // Without services there is nothing to subscribe to, so an item built from the
            // parent-only constructor never receives rename events.
            if(_services != null)
                _services.EventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(OnDocumentRenamed);
        }

        protected override void OnUnbind()
        {
            // Must match the subscription in OnBind so the event aggregator stops calling this
            // item once it is unbound.
            if(_services != null)
                _services.EventAggregator.GetEvent<DocumentRenamedEvent>().Unsubscribe(OnDocumentRenamed);
        }

        /// <summary>
        /// Loose files keep their absolute directory. New projects start at the root, plus the
        /// device folder unless the app is the free edition or the item is a storyboard. Existing
        /// projects use the directory relative to the parent Folder, with the same rule for adding
        /// the device folder.
        /// </summary>
        private string GetRelativePath(OpenItem item)
        {
            var filePath = GetAbsolutePath(_item);

            if (item.Project.IsForLooseFiles)
            {
                return filePath;
            }

            if (item.Project.IsNew)
            {
                if (AppConfig.IsFree || item.File.IsStoryboard)
                {
                    return FileExtensions.Separator;
                }
                return FileExtensions.Separator + SuggestedDeviceFolder;
            }

            if (AppConfig.IsFree || item.File.IsStoryboard)
            {
                return FileExtensions.MakeRelativePath(_parent.Folder, filePath);
            }
            return FileExtensions.MakeRelativePath(_parent.Folder, filePath) + SuggestedDeviceFolder;
        }

        private string GetAbsolutePath(OpenItem item)
        {
            // Strips the file name to leave the directory. For example, if the name and extension
            // join to Home.page, the full name C:\proj\Pages\Home.page becomes C:\proj\Pages\.
            return item.File.FullName.Replace(item.File.NameWithoutExtension + item.File.Extension, string.Empty);
        }

        private void OnMouseEnter(object obj)
        {
            IsHovered = true;
            // The parent highlights this item and shows its thumbnail in the dialog's shared
            // preview.
            _parent.Highlight(this);
            _parent.CurrentThumbnailImage = ThumbnailImage;
        }

        private void OnMouseLeave(object obj)
        {
        }

        private void OnDiscardItem()
        {
            // Marking the item discarded first notifies CanSave, then the parent handles the
            // document itself.
            IsDiscarded = true;
            _parent.DiscardDocument(this);
        }
    }
}
