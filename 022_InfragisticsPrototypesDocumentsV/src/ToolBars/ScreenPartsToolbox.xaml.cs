/*
 * Shows the screen parts (widget documents) of the active project as toolbox items and keeps the
 * list current as documents are created, deleted or renamed. LoadToolboxItems finds the project
 * from the current view's content file and stores it in _project. It then starts an asynchronous
 * open of each matching file, and each open that yields a ScreenPart adds a view model to _items
 * and to _mapping, keyed by the file's content reference. Subscriptions made in OnInitialize route
 * creation, deletion and rename through the same add, remove and rekey paths, and Dispose releases
 * them. Mouse and context-menu handlers pass item gestures to the base toolbox or to the
 * environment services.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Menus.Primitives;
using Infragistics.Prototypes.Documents.ToolBars;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Rendering;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public partial class ScreenPartsToolbox : ControlToolbox
    {
        #region Class Members

        /// <summary>
        /// Set to true when a load starts and to false as soon as any add begins, before its open
        /// completes, so it tells whether a matching file was found rather than whether an item
        /// loaded.
        /// </summary>
        public static readonly DependencyProperty IsEmptyProperty = DependencyProperty.Register("IsEmpty", typeof(bool), typeof(ScreenPartsToolbox), new PropertyMetadata(false));

        /// <summary>
        /// Finds the view model for a document content reference; rename rekeys entries, and add
        /// uses it to replace an earlier entry for the same file.
        /// </summary>
        private readonly Dictionary<DocRef, ScreenPartToolboxItemViewModel> _mapping;
        /// <summary>
        /// Bound as the container's ItemsSource; add replaces any entry already mapped to the same
        /// content key.
        /// </summary>
        private readonly ObservableCollection<ScreenPartToolboxItemViewModel> _items;
        private IDocumentServices _screenPartServices;

        private SubscriptionToken _documentCreatedToken;
        private SubscriptionToken _documentDeletedToken;
        private SubscriptionToken _documentRenamedToken;
        /// <summary>
        /// Project of the last load; documents created in any other project are ignored.
        /// </summary>
        private Project _project;

        #endregion Class Members

        #region Constructors

        public ScreenPartsToolbox()
        {
            InitializeComponent();
            _items = new ObservableCollection<ScreenPartToolboxItemViewModel>();
            _mapping = new Dictionary<DocRef, ScreenPartToolboxItemViewModel>();
        }

        #endregion Constructors

        #region Properties

        public bool IsEmpty
        {
            get { return  (bool)GetValue(IsEmptyProperty); }
            set { SetValue(IsEmptyProperty, value); }
        }

        public Action ShowScreenPartsAction
        {
            get;
            set;
        }

        private IDocumentServices ScreenPartServices
        {
            get
            {
                // Fetched once for the widget document type and cached; its file extension decides
                // which files count as screen parts.
                if (_screenPartServices == null)
                {
                    _screenPartServices = DesignerServices.DocumentTypeServices.GetDocumentServices(DocumentType.Widget);
                }

                return _screenPartServices;
            }
        }

        #endregion Properties

        #region Overrides

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _documentCreatedToken = DesignerServices.EnvironmentServices.EventAggregator.GetEvent<DocumentCreatedEvent>().Subscribe(OnDocumentCreated, true);
            _documentDeletedToken = DesignerServices.EnvironmentServices.EventAggregator.GetEvent<DocumentDeletedEvent>().Subscribe(OnDocumentDeleted, true);
            _documentRenamedToken = DesignerServices.EnvironmentServices.EventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(OnDocumentRenamed, true);
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            if (_documentCreatedToken != null)
            {
                _documentCreatedToken.Dispose();
            }

            if (_documentDeletedToken != null)
            {
                _documentDeletedToken.Dispose();
            }

            if (_documentRenamedToken != null)
            {
                _documentRenamedToken.Dispose();
            }

            _project = null;
        }

        protected override void LoadToolboxItems()
        {
            // Detaching the source while clearing and rebuilding, then reattaching it, makes the
            // container bind to the finished collection.
            ScreenPartWidgetContainer.ItemsSource = null;
            _items.Clear();
            IsEmpty = true;

            // Each add only starts an asynchronous open, so items can arrive after this loop and
            // after reattachment; the observable collection reports them to the container.
            foreach (File document in GetActiveProjectScreenParts())
            {
                AddToolboxItem(document, false);
            }
            ScreenPartWidgetContainer.ItemsSource = _items;
        }

        #endregion Overrides

        private void OnDocumentRenamed(DocumentRenamedEventArgs e)
        {
            // The old name is the lookup key and the file's current content reference becomes the
            // new key.
            UpdateToolboxItem(e.OldName, e.Document.File.Content);
        }

        private void OnDocumentDeleted(DocumentDeletedEventArgs e)
        {
            RemoveRoolboxItem(e.Document);
        }

        private void OnDocumentCreated(DocumentCreatedEventArgs e)
        {
            // Both tests must pass; for example, a widget file created in a different project is
            // skipped.
            if (e.Document.GetProject() == _project && ScreenPartServices.FileExtension.Matches(e.Document.Extension))
            {
                AddToolboxItem(e.Document, true);
                // The new item is added highlighted, then the host is asked to show the screen
                // parts.
                ShowScreenPartsAction();
            }
        }

        private void UpdateToolboxItem(DocRef oldRef, DocRef newRef)
        {
            ScreenPartToolboxItemViewModel item;
            if (_mapping.TryGetValue(oldRef, out item))
            {
                item.TypeName = newRef.GetDisplayName();

                // Rekeying lets later lookups by the new reference, such as a deletion, find the
                // same view model.
                _mapping.Remove(oldRef);
                _mapping[newRef] = item;
            }
        }

        private void RemoveRoolboxItem(File document)
        {
            ScreenPartToolboxItemViewModel item;
            // Files with no mapped entry are ignored.
            if (_mapping.TryGetValue(document.Content, out item))
            {
                _items.Remove(item);
            }
        }

        private void AddToolboxItem(File document, bool highlightItem)
        {
            IsEmpty = false;
            
            // ExecuteSynchronously runs the continuation on the thread that completes the open,
            // with no extra scheduling.
            DesignerServices.EnvironmentServices.OpenAsync(document, RepositoryOptions.KeepCurrent).ContinueWith(r =>
                {
                    if (r.IsCompleted)
                    {
                        // Results that are not a ScreenPart add nothing, yet IsEmpty stays false.
                        var screenPart = r.Result as ScreenPart;

                        if (screenPart != null)
                        {
                            // The default drop size comes from the part's content dimensions, and
                            // the file name without extension serves as both the label and the
                            // only search term.
                            var item = new ScreenPartToolboxItemViewModel(document, DesignerServices.ThumbnailServices)
                            {
                                DefaultSize = new Size(screenPart.Content.Width, screenPart.Content.Height),
                                SearchTerms = new Collection<string>(new[] { document.NameWithoutExtension }),
                                TypeName = document.NameWithoutExtension,
                                Highlight = highlightItem
                            };
                            
                            ScreenPartToolboxItemViewModel oldItem;
                            // If this file already has an entry, for example when a create event
                            // arrives for a file that is already loaded, the old entry is removed
                            // so the list keeps one item per content key.
                            if (_mapping.TryGetValue(document.Content, out oldItem))
                            {
                                _items.Remove(oldItem);
                            }

                            _mapping[document.Content] = item;
                            _items.Add(item);
                        }
                    }
                }, TaskContinuationOptions.ExecuteSynchronously);            
        }

        private IEnumerable<File> GetActiveProjectScreenParts()
        {
            File activeScreenPart = DesignerServices.EnvironmentServices.GetContentFile(DesignerServices.View);
            // Side effect: _project is set here, and OnDocumentCreated compares against it.
            _project = activeScreenPart.GetProject();
            return _project.EnumerateFiles(f => ScreenPartServices.FileExtension.Matches(f.Extension));
        }

        #region Event Handlers

        /// <summary>
        /// These three handlers cast the sender to the toolbox item control types and hand the
        /// gesture to the base toolbox's select, move and mouse-up logic.
        /// </summary>
        void ToolboxItemControlMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SelectControl((ToolboxItemControl)sender);
        }

        void ToolboxItemControlMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MoveControl((ControlToolboxItemControl)sender, e);
        }

        void ToolboxItemControlMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ControlMouseUp((ControlToolboxItemControl)sender, e);
        }

        private void OnContextMenuOpening(object sender, OpeningEventArgs e)
        {
            XamContextMenu menu = sender as XamContextMenu;
            // Only the OpenFolder entry is relabeled, with text chosen by platform; a menu without
            // that entry is left as it is.
            XamMenuItem menuItem = menu.GetContextMenuItem("OpenFolder");

            if (menuItem != null)
            {
                menuItem.Header = EnvironmentHelper.IsMac ? SR.Ctx_ScreeenPartToolboxOpenFolderMac : SR.Ctx_ScreeenPartToolboxOpenFolderWin;
            }
        }

        private void OnContextMenuItemClicked(object sender, ItemClickedEventArgs e)
        {
            // Clicks on items whose data context is not a screen part view model are ignored.
            ScreenPartToolboxItemViewModel item = e.Item.DataContext as ScreenPartToolboxItemViewModel;

            if (item == null)
            {
                return;
            }

            switch ((string)e.Item.Name)
            {
                case "OpenFolder":
                    item.ScreenPartFile.FullName.OpenFolder();
                    break;
                // Rename takes no action here.
                case "Rename":
                    break;
                case "EditSource":
                    {
                        // Opens the part's source document and activates it, with an empty
                        // completion callback.
                        DesignerServices.EnvironmentServices.OpenAndActivate(item.ScreenPartFile, x => { }, null, true, false);
                    }
                    break;
                case "Archive":
                    // Deletes the file through the environment services; this handler does not
                    // touch the list, which changes only through OnDocumentDeleted.
                    DesignerServices.EnvironmentServices.Delete(item.ScreenPartFile, x => { });
                    break;
            }
        }

        #endregion Event Handler
    }
}
