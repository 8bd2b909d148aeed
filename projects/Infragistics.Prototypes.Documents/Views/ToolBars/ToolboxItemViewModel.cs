/*
 * View models for toolbox entries. The abstract base holds what each entry displays: a default
 * size, a type name that falls back to the data type's name, a copy of its search terms, a
 * tooltip, and an image found in application resources under a key built from the image resource
 * or data type name, with a per-theme variant. Subclasses implement CreateInstance to build the
 * data object that is inserted. ScreenpartToolboxItemViewModel wraps a screen-part file. Its
 * images are thumbnails rendered from the file's content, it cannot be inserted while it is the
 * active document, and renaming validates the name and then renames through the environment
 * services. When the file is not already open, it is first opened detached. A nested comparer
 * treats two items as equal when their files' content references compare equal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public abstract class ToolboxItemViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// IsIos compares against this text with StartsWith, so any type whose full name begins
        /// with these characters counts.
        /// </summary>
        private const string IosControlsNamespace = "Infragistics.Prototypes.IOS.Model";

        #endregion

        private Size _defaultSize;
        /// <summary>
        /// Starts true, so every item is visible until a filter sets it otherwise.
        /// </summary>
        private bool _matchsFilter = true;
        private object _imagePath;
        private string _typeName;

        /// <summary>
        /// Creates a <see cref="DataObject"/> that represents an instance of the item view model.
        /// </summary>
        /// <returns>A <see cref="DataObject"/>.</returns>
        public abstract DataObject CreateInstance();

        protected ToolboxItemViewModel(Size defaultSize, string imageResource, string controlName, IEnumerable<string> searchTerms, DataType dataType, string insertionTooltip)
        {
            DefaultSize = defaultSize;
            ImageResource = imageResource;
            // For example, a null or empty controlName with a data type named "Button" gives the
            // type name "Button".
            TypeName = string.IsNullOrEmpty(controlName) ? dataType.Name : controlName;
            // ToList copies the terms into a new collection, so later changes to the source
            // sequence do not show here. A null sequence stays null.
            SearchTerms = searchTerms == null ? null : new Collection<string>(searchTerms.ToList());
            DataType = dataType;
            // ResourceString reads ImageResource and DataType, so both must be assigned before
            // this line. The resource indexer returns null for a missing key, which leaves the
            // image empty.
            ImagePath = Application.Current.Resources[ResourceString];
            InsertionTooltip = insertionTooltip;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the default width and height of the controls of a given type.
        /// </summary>
        public Size DefaultSize
        {
            get
            {
                return _defaultSize;
            }
            set
            {
                this.SetValue<Size>(ref _defaultSize, value, "DefaultSize");
            }
        }

        /// <summary>
        /// Gets the path to the image resource associated with the item.
        /// </summary>
        public virtual object ImagePath
        {
            get { return _imagePath; }
            private set
            {
                this.SetValue<object>(ref _imagePath, value, "ImagePath");
            }
        }

        /// <summary>
        /// Gets the name of the control (type) that the item represents.
        /// </summary>
        public string TypeName
        {
            get
            {
                return _typeName;
            }
            set
            {
                this.SetValue<string>(ref _typeName, value, "TypeName");
            }
        }

        public bool MatchsFilter
        {
            get
            {
                return _matchsFilter;
            }
            set
            {
                this.SetValue<bool>(ref _matchsFilter, value, "MatchsFilter");
            }
        }

        /// <summary>
        /// Gets the string representing the image resource associated with the item.
        /// </summary>
        public string ImageResource { get; private set; }

        /// <summary>
        /// Gets the data type associated with the item.
        /// </summary>
        public DataType DataType { get; private set; }

        /// <summary>
        /// Gets or sets the index of the element or group as it appears in the toolbox.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets if check box can be checked.
        /// </summary>
        public bool CheckEnabled { get; set; }

        /// <summary>
        /// Gets or sets the list of terms associated with the element or group for filter purposes.
        /// </summary>
        public Collection<string> SearchTerms { get; set; }
        public string InsertionTooltip { get; set; }
        public bool IsInCurrentToolbox { get; set; }

        /// <summary>
        /// Handles a double click on the item in the toolbox; false leaves it to the default
        /// insertion.
        /// </summary>
        public virtual bool TryHandleDoubleClick(Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices services)
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating if an instance of the control represented by the item
        /// can be inserted into a screen part.
        /// </summary>
        public virtual bool CanBeInserted
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating if an instance of the control represented by the item
        /// is one of the iOS controls.
        /// </summary>
        public bool IsIos
        {
            // Throws if DataType or its FullName is null.
            get { return DataType.FullName.StartsWith(IosControlsNamespace); }
        }

        private string ResourceString
        {
            get
            {
                // For example, with no image resource and a data type named "Button", the key is
                // "ButtonImage".
                if (!string.IsNullOrEmpty(this.ImageResource))
                {
                    return this.ImageResource;
                }
                return this.DataType.Name + "Image";
            }
        }

        #endregion

        public void SetImagePathForTheme(string theme)
        {
            // With the key "ButtonImage" and theme "Dark", this looks up "ButtonImage.Dark" and
            // falls back to "ButtonImage" when the themed entry is null or missing.
            ImagePath = Application.Current.Resources[ResourceString + "." + theme] ?? Application.Current.Resources[ResourceString];
        }
    }

    public class ScreenpartToolboxItemViewModel : ToolboxItemViewModel, IEditableText
    {
        #region Fields

        private readonly IThumbnailServices _thumbnailServices;
        private readonly IEnvironmentServices _environmentServices;
        private File _screenPartFile;
        private bool _isSelected;
        private bool _isRenaming;
        private DateTime _modifiedOn;
        private bool _isUpdatingHeader;

        #endregion

        /// <summary>
        /// The base receives a NaN width and height, no image resource, the file name without
        /// extension as the type name, no search terms and an empty tooltip. The base still stores
        /// a resource image through its private setter, but the ImagePath override below never
        /// returns it.
        /// </summary>
        public ScreenpartToolboxItemViewModel(File screenPartFile, IThumbnailServices thumbnailServices, IEnvironmentServices environmentServices, ScreenpartToolboxViewModel parent)
            : base(new Size(double.NaN, double.NaN), null, screenPartFile.NameWithoutExtension, null, ScreenPartInstance.DataTypeInstance, string.Empty)
        {
            _screenPartFile = screenPartFile;
            _thumbnailServices = thumbnailServices;
            _environmentServices = environmentServices;
            Parent = parent;

            CleanHighlight = new DelegateCommand(OnCleanHighlight);

            // Evaluated once, at construction, by comparing the file with the active document's
            // file. It does not change if another document becomes active later. A null active
            // document counts as not opened.
            IsCurrentlyOpened = environmentServices.ActiveDocument != null &&
                                screenPartFile == environmentServices.ActiveDocument.File;

            if (IsCurrentlyOpened)
            {
                // The parent is told here so it can track items for the open document. Clone runs
                // this constructor again, so a clone of such an item is reported as well.
                parent.AddCurrentlyOpenedItem(this);
            }
        }

        #region Events

        public event EventHandler<EditableTextValidationFailedEventArgs> EditableTextAlternativeValidationFailed
        {
            add { }
            remove { }
        }

        #endregion

        #region Public Properties

        public ICommand CleanHighlight { get; set; }

        public bool IsCurrentlyOpened { get; private set; }

        public bool IsRenamable
        {
            get { return false; }
        }

        public override bool CanBeInserted
        {
            // The screen part that is the active document cannot be inserted. Every other screen
            // part can.
            get { return !IsCurrentlyOpened; }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                this.SetValue(ref _isSelected, value, "IsSelected");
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
                this.SetValue(ref _isRenaming, value, "IsRenaming");
            }
        }

        public override object ImagePath
        {
            get
            {
                // A small thumbnail is requested from the thumbnail service on every read, and
                // nothing is cached here. A file with no content yields null.
                return ScreenPartFile.Content == null ? null : _thumbnailServices.GetThumbnail(ScreenPartFile.Content, new ThumbnailRenderOptions(ThumbnailSize.Small));
            }
        }

        public object MediumImagePath
        {
            get
            {
                // Same as ImagePath, but requests the medium thumbnail size.
                return ScreenPartFile.Content == null ? null : _thumbnailServices.GetThumbnail(ScreenPartFile.Content, new ThumbnailRenderOptions(ThumbnailSize.Medium));
            }
        }

        public File ScreenPartFile
        {
            get { return _screenPartFile; }
        }

        public bool Highlight { get; set; }

        #endregion

        #region Properties

        public ScreenpartToolboxViewModel Parent { get; set; }

        #region IEditableText Members

        public string Header
        {
            get
            {
                // The header is the type name, which the base constructor set from the file name
                // without extension.
                return TypeName;
            }

            set
            {
                // The rename runs only when ValidateEditableText has just passed and set
                // _isUpdatingHeader, the text is not empty, and it differs from the file's current
                // name. Any other assignment is ignored.
                if (!string.IsNullOrEmpty(value) && ScreenPartFile.NameWithoutExtension != value && _isUpdatingHeader)
                {
                    // Run from each rename callback, whether or not the rename succeeded. On the
                    // UI thread it ends renaming mode, clears the validation flag so another
                    // Header set needs a new validation, and refreshes the bindings.
                    Action finishRenameAction = () => UIElementExtensions.RunOnUi(() =>
                                                                  {
                                                                      IsRenaming = false;
                                                                      _isUpdatingHeader = false;
                                                                      RaisePropertyChanged("Header");
                                                                      RaisePropertyChanged("TypeName");
                                                                  }, false);

                    // An open document is matched to this file by its content reference.
                    OpenItem document = _environmentServices.OpenDocuments.FirstOrDefault(o => o.File.Content == ScreenPartFile.Content);
                    if (document != null)
                    {
                        // The new file name is the entered text plus the extension for the open
                        // document's type.
                        _environmentServices.Rename(document, value + _environmentServices.GetFileExtension(document.DocumentType).Extension, (renameResult) =>
                        {
                            if (renameResult.Succeeded)
                            {
                                // The file's own name changes only when the environment reports
                                // success.
                                ScreenPartFile.NameWithoutExtension = value;
                            }

                            finishRenameAction();
                        }, false);
                    }
                    else
                    {
                        // When the file is not open, it is opened detached, and the loaded data
                        // from that result is passed to Rename together with the new name and the
                        // screen-part extension.
                        _environmentServices.Open(ScreenPartFile, RepositoryOptions.Detached, c =>
                        {
                            if (c.Succeeded)
                            {
                                _environmentServices.Rename(ScreenPartFile, c.Data, value + _environmentServices.GetFileExtension(DocumentType.ScreenPart).Extension, (renameResult) =>
                                {
                                    if (renameResult.Succeeded)
                                    {
                                        ScreenPartFile.NameWithoutExtension = value;
                                    }

                                    finishRenameAction();
                                });
                            }
                        });
                    }
                }
            }
        }

        #endregion

        #region IEditableText Members

        /// <summary>
        /// For binding both EditableTextDisplay and ResizableInplaceTextBox EditableText to a property rather than to the Header.
        /// </summary>
        public string EditableText
        {
            get
            {
                return Header;
            }

            set
            {
                // Routes through Header, so an edit takes effect only after a successful
                // ValidateEditableText.
                Header = value;
                RaisePropertyChanged("EditableText");
            }
        }

        #endregion

        #endregion

        #region Public Methods

        public override DataObject CreateInstance()
        {
            // Builds a screen-part instance that references this file's content as its template
            // and records the file as its source.
            ScreenPartInstance instance = new ScreenPartInstance();
            instance.TemplateReference = ScreenPartFile.Content;
            File.SetSource(instance, ScreenPartFile);
            return instance;
        }

        public ScreenpartToolboxItemViewModel Clone()
        {
            // Creates a new view model over the same file, services and parent. Selection,
            // renaming, highlight and modification-time state are not carried over.
            return new ScreenpartToolboxItemViewModel(_screenPartFile, _thumbnailServices, _environmentServices, Parent);
        }

        public void RefreshThumbnails()
        {
            // _modifiedOn starts at DateTime's default value. The first call therefore raises both
            // notifications unless the file reports that same time.
            DateTime modifiedOn = _environmentServices.GetLocalModificationTime(ScreenPartFile);

            if (modifiedOn != _modifiedOn)
            {
                // Raising the notifications makes bindings read the thumbnail properties again,
                // which renders fresh thumbnails. The time is stored only when it changed.
                RaisePropertyChanged("ImagePath");
                RaisePropertyChanged("MediumImagePath");
                _modifiedOn = modifiedOn;
            }
        }

        public string ValidateEditableText(string text)
        {
            // The new-file prefix is used only to word the error messages.
            string fileExtension = _environmentServices.GetFileExtension(DocumentType.ScreenPart).NewFilePrefix;

            if (string.IsNullOrEmpty(text))
            {
                return SR.Toolbox_DocNameRequired(fileExtension);
            }

            if (!text.IsValidFileName())
            {
                return SR.Toolbox_DocNameNotValid(text);
            }

            // Strips from the end of the content string any trailing characters that occur in the
            // current name plus extension, then appends the proposed name and the extension. The
            // result is the reference looked up in the active project.
            string path = ScreenPartFile.Content.ToString().TrimEnd((ScreenPartFile.Name + ScreenPartFile.Extension).ToCharArray());
            DocRef docRef = new DocRef(path + text + ScreenPartFile.Extension);
            File file = _environmentServices.ActiveProject.GetFile(docRef, false);

            // A match that is this same file does not count, so re-entering the current name
            // passes.
            if (file != null && file != ScreenPartFile)
            {
                return SR.Toolbox_DocNameAlreadyInUse(fileExtension, text);
            }

            // Set only after every check has passed. The Header setter needs it to apply the
            // rename.
            _isUpdatingHeader = true;

            return string.Empty;
        }

        #endregion

        #region Private Methods

        private void OnCleanHighlight()
        {
            Highlight = false;
        }

        #endregion

        /// <summary>
        /// Matches items on their file's content reference using ==. GetHashCode hashes that same
        /// reference, keeping it consistent with Equals. The static overload compares an item
        /// directly with a reference.
        /// </summary>
        public class Comparer : IEqualityComparer<ScreenpartToolboxItemViewModel>
        {
            public static bool Equals(ScreenpartToolboxItemViewModel x, DocRef id)
            {
                return x.ScreenPartFile.Content == id;
            }

            public bool Equals(ScreenpartToolboxItemViewModel x, ScreenpartToolboxItemViewModel y)
            {
                return x.ScreenPartFile.Content == y.ScreenPartFile.Content;
            }

            public int GetHashCode(ScreenpartToolboxItemViewModel obj)
            {
                return obj.ScreenPartFile.Content.GetHashCode();
            }
        }
    }
}
