using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Documents.Views;

namespace Infragistics.Prototypes.Shell.ApplicationTabs
{
	/// <summary>
	///   ViewModel for a document contained in a project, aka model-view-editor.
	/// </summary>
	public class DocumentTabViewModel : ViewModelBase, ITabControlDataContext, IEditableHeader
	{
		private readonly ProjectTabViewModel _projectTabViewModel;
		private readonly IShellServices _services;
		private FrameworkElement _content;
		private string _header;
		private ExtendedTabItem _tabItem;
		private OpenItem _openItem;
		private bool _isUpdatingHeader;
		private bool _isRenaming;
		private bool _unbinding;
		private bool _isFixingInteractions;
		/// <summary>
		///   Initializes a new instance of the DocumentTabViewModel class.
		/// </summary>
		/// <param name = "openItem"/>
		/// <param name = "services"/>
		/// <param name = "onClose"/>
		/// <param name = "projectTabViewModel"/>
		public DocumentTabViewModel(OpenItem openItem, IShellServices services, Action<DocumentTabViewModel> onClose, ProjectTabViewModel projectTabViewModel)
		{
			this._services = services;
			// Set before _projectTabViewModel and while unbound, so no PropertyChanged handler is
			// attached yet; OnBind attaches it later.
			this.OpenItem = openItem;
			this.CloseCommand = new RelayCommand(() => onClose(this));
			this.ClickCommand = new RelayCommand(() => this.OnClick(this));
			this._projectTabViewModel = projectTabViewModel;
			this._unbinding = false;
		}

		/// <summary>
		///   Initializes a new instance of the DocumentTabViewModel class.
		/// </summary>
		/// <param name = "header"/>
		/// <param name = "onClose"/>
		public DocumentTabViewModel(string header, Action<DocumentTabViewModel> onClose)
		{
			// This header-only form has no services, open item or click command, and serves as
			// sample content.
			this._header = header;
			this.CloseCommand = new RelayCommand(() => onClose(this));
		}

		/// <summary>
		///   Gets or sets the open item.
		/// </summary>
		public OpenItem OpenItem
		{
			get
			{
				return this._openItem;
			}

			set
			{
				// The handler is moved from the old item to the new one only while bound, keeping
				// subscriptions in step with OnBind and OnUnbind.
				if (this.IsBound && this._openItem != null)
				{
					this._openItem.PropertyChanged -= this.OnOpenItemPropertyChanged;
				}

				this._openItem = value;

				if (this.IsBound && this._openItem != null)
				{
					this._openItem.PropertyChanged += this.OnOpenItemPropertyChanged;
				}

				// if present, update our header, otherwise use the cached one
				this._header = this.OpenItem != null ? this.OpenItem.Name : string.Empty;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="DocumentTabViewModel"/> is recovered.
		/// </summary>
		public bool IsRecovered
		{
			get { return this.OpenItem != null && this.OpenItem.File.IsRecovered; }
		}

        public bool IsActive
        {
            get
            {
                bool isActive = this.OpenItem != null && this.OpenItem.IsActive;

                // Reading this property also selects the tab when the item is active, so a
                // PropertyChanged on IsActive moves the selection.
                if (isActive && this.TabItem != null)
                {
                    this.TabItem.IsSelected = true;
                }

                return isActive;
            }
        }
        /// <summary>
		/// Gets a value indicating whether this <see cref="DocumentTabViewModel"/> is renamable.
		/// </summary>
		/// <value><c>true</c> if renamable; otherwise, <c>false</c>.</value>
		public bool IsRenamable
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets the tab item for the hover.
		/// </summary>
		public ExtendedTabItem ListBoxItem { get; set; }

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        /// <value>The header.</value>
        public string Header
        {
            get
            {
                if (this.OpenItem != null)
                {
                    // Reading the header refreshes the parent project's header as a side effect.
                    this._projectTabViewModel.UpdateHeader();
                    return this._header;
                }
                else
                {
                    return this._header;
                }
            }

            set
            {
                this._header = value;

                // A rename only starts after ValidateHeader accepted the text and set the updating
                // flag; other assignments just store the value.
                if (this._isUpdatingHeader)
                {
                    // Interactions stay blocked until the rename callback runs on the UI thread
                    // and clears the flag.
                    this.IsFixingInteractions = true;

                    this.Services.Rename(
                        this.OpenItem,
                        this._header + this.Services.GetFileExtension(this.OpenItem.DocumentType).Extension,
                        result => 
                        {
                            ((Action)(() =>
                            {
                                this.IsFixingInteractions = false;
                                this._isUpdatingHeader = false;
                                base.RaisePropertyChanged("Header");
                                base.RaisePropertyChanged("HeaderTooltip");
                                base.RaisePropertyChanged("DirtyFlag");
                            })).RunOnUi(false);
                        }
                        , true);
                }
            }
        }

		[LocalizationRequired(false)]
		public string HeaderTooltip
		{
			get
			{
				if (this.OpenItem != null)
				{
					if (this.OpenItem.File.IsRecovered)
					{
						return this.OpenItem.File.Name + " " + SR.AutoRecover_Tooltip + " " + this.DirtyFlag;
					}

					if (this.OpenItem.IsNew)
					{
						return this.OpenItem.File.Name + " " + this.DirtyFlag;
					}

					return this.OpenItem.File.Tooltip + " " + this.DirtyFlag;

				}
				
				return string.Empty;
			}
		}

		public string DirtyFlag
		{
			get
			{
				if (this.OpenItem == null)
				{
					return string.Empty;
				}

				// Shown for modified items and for new ones that were never saved.
				if (!this.OpenItem.IsModified && !this.OpenItem.IsNew)
				{
					return string.Empty;
				}

				return SR.AppTabs_DirtyFlag;
			}
		}

		/// <summary>
		///   Gets or sets the content.
		/// </summary>
		[LocalizationRequired(false)]
		public FrameworkElement Content
		{
			get
			{
				if (this.OpenItem != null)
				{
					// The editor control is cached so it can still be returned after the open item
					// is cleared during unbind.
					this._content = ((IDocumentEditor)this.OpenItem.DocumentEditor).EditorControl;
				}
				else if (!this._unbinding)
				{
					// Stub to mock a content
					this._content = new TextBlock() { Text = "Content of " + this.Header };
				}

				return this._content;
			}
		}

		/// <summary>
		/// Gets or sets the tab item.
		/// </summary>
		public ExtendedTabItem TabItem
		{
			get
			{
				return this._tabItem;
			}

			set
			{
				this._tabItem = value;

				// We have to do it programmatically
				Deployment.Current.Dispatcher.BeginInvoke(() => this.RaisePropertyChanged("Content"));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [is renaming].
		/// </summary>
		/// <value><c>true</c> if [is renaming]; otherwise, <c>false</c>.</value>
		public bool IsRenaming
		{
			get { return this._isRenaming; }
			set
			{
				this._isRenaming = value;
				base.RaisePropertyChanged("IsRenaming");
			}
		}

		public bool IsFixingInteractions
		{
			get { return this._isFixingInteractions; }
			set 
			{ 
				this._isFixingInteractions = value;
				base.RaisePropertyChanged("IsFixingInteractions");
			}
		}

		/// <summary>
		///   Gets or sets the parent tab control.
		/// </summary>
		public ExtendedTabControl ParentTabControl { get; set; }

		/// <summary>
		///   Gets or sets the close command.
		/// </summary>
		public RelayCommand CloseCommand { get; set; }

		/// <summary>
		///   Gets or sets the click command.
		/// </summary>
		public RelayCommand ClickCommand { get; set; }

		/// <summary>
		/// Gets the Services.
		/// </summary>
		internal IShellServices Services
		{
			get { return this._services; }
		}

		/// <summary>
		///   Called when the user selects the Close All tabs command.
		/// </summary>
		public void CloseAll()
		{
			this._projectTabViewModel.CloseAllProjectItems();
		}

		/// <summary>
		///   Called when the user selects the Close All But This tab command.
		/// </summary>
		public void CloseAllButThis()
		{
			this._projectTabViewModel.CloseAllProjectItems(this);
		}

        /// <summary>
        /// Renames this instance.
        /// </summary>
        public void Rename()
        {
            // Selecting first puts the tab on screen; rename mode is entered on a later dispatcher
            // pass so the header editor exists.
            this._tabItem.IsSelected = true;
            Deployment.Current.Dispatcher.BeginInvoke(() => this.IsRenaming = true);
        }

        /// <summary>
        /// Validates the specified text.  Returns empty string if valid.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public string ValidateHeader(string text)
        {
            
            // Unbound tabs accept any text and never start a rename.
            if (this.IsBound)
            {
                string filename = Services.GetFileExtension(OpenItem.DocumentType).NewFilePrefix;

                if (string.IsNullOrEmpty(text))
                {
                    return SR.AppTabs_DocNameRequired(filename);
                }
                else if (!FileExtensions.IsValidFileName(text))
                {
                    return SR.AppTabs_DocNameNotValid(text);
                }
                else if (this._projectTabViewModel.Documents.Any(x => x != this && ((x.OpenItem.ContentReference != null && this.OpenItem.ContentReference != null) ? FileExtensions.GetAbsolutePath(x.OpenItem.ContentReference.ToString()) == FileExtensions.GetAbsolutePath(this.OpenItem.ContentReference.ToString()) : true) && x.OpenItem.DocumentType == this.OpenItem.DocumentType && x.OpenItem.Name.ToLowerSafe() == text.ToLowerSafe()))
                {
                    return SR.AppTabs_DocNameAlreadyInUse(filename, text);
                }
                else
                {
                    // TrimEnd strips any trailing characters found in the set of name and
                    // extension characters, not the exact suffix, to get the folder part of the
                    // path.
                    var newPartialFilePath = this.OpenItem.File.Content.ToString().TrimEnd((this.OpenItem.File.Name + this.OpenItem.File.Extension).ToCharArray());
                    var newDocRef = new DocRef(newPartialFilePath + text + this.OpenItem.File.Extension);
                    var existingFile = this._projectTabViewModel.Project.GetFile(newDocRef); // make sure we aren't duplicating within the project;
                    if (existingFile != null && existingFile != this.OpenItem.File)
                        return SR.AppTabs_DocNameAlreadyInUse(filename, text);
                }

                // Marks that the next Header assignment should perform the actual rename.
                _isUpdatingHeader = true;
            }

            return string.Empty;
        }

        /// <summary>
        ///   Activates the document.
        /// </summary>
        public void Activate()
        {
            if (this.Services != null)
            {
                this.Services.Activate(OpenItem);
            }
        }

		/// <summary>
		///   Deactivates the document.
		/// </summary>
		/// <returns>A value if Deactivate was succeeded; otherwise, <c>false</c>.</returns>
		public bool Deactivate()
		{
			return this.Services != null && this.Services.Deactivate(OpenItem);
		}

		/// <summary>
		///   Occurs when document saved.
		/// </summary>
		/// <param name = "documentActionEventArgs"/>
		public void OnDocumentSaved(DocumentActionEventArgs documentActionEventArgs)
		{
			// Only the tab whose content matches the saved document adopts the new item, since
			// every tab receives the event.
			if (this.OpenItem.Content == documentActionEventArgs.Document.Content)
			{
				this.OpenItem = documentActionEventArgs.Document;
				this.UpdateHeader();
				base.RaisePropertyChanged("IsRecovered");
			}
		}

		/// <summary>
		///   Occurs when document closed.
		/// </summary>
		/// <param name = "documentActionEventArgs"/>
		public void OnDocumentClosed(DocumentActionEventArgs documentActionEventArgs)
		{
			if (this.OpenItem.Content == documentActionEventArgs.Document.Content)
			{
				_projectTabViewModel.UpdateHeader();
				// Removed from the project's list before Unbind so the emptiness check in OnUnbind
				// sees the updated count.
				_projectTabViewModel.Documents.Remove(this);
				this.Unbind();
				// When the last document closes the tab control falls back to its home page.
				if (this._projectTabViewModel.Documents.Count == 0 && ParentTabControl != null)
				{
					ParentTabControl.ShowHomePage();
				}
			}
		}

		/// <summary>
		/// Called when document renamed.
		/// </summary>
		/// <param name="obj">The obj.</param>
		public void OnDocumentRenamed(DocumentRenamedEventArgs obj)
		{
			if (obj.Document == OpenItem)
				UpdateHeader();
		}

		/// <summary>
		///   Occurs when DocumentTabViewModel is bound.
		/// </summary>
		protected override void OnBind()
		{
			base.OnBind();
			if (this.OpenItem != null)
			{
				this.OpenItem.PropertyChanged += this.OnOpenItemPropertyChanged;
			}

			if (this.Services != null)
			{
				this.Services.EventAggregator.GetEvent<DocumentSavedEvent>().Subscribe(this.OnDocumentSaved);
				this.Services.EventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(this.OnDocumentClosed);
				this.Services.EventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(OnDocumentRenamed);
			}
		}

		/// <summary>
		///   Occurs when DocumentTabViewModel is unbound.
		/// </summary>
		protected override void OnUnbind()
		{
			// Set first so reading Content during teardown does not build a stub.
			this._unbinding = true;
			if (this.OpenItem != null)
			{
				this.OpenItem.PropertyChanged -= this.OnOpenItemPropertyChanged;
			}

			if (this.Services != null)
			{
				this.Services.EventAggregator.GetEvent<DocumentSavedEvent>().Unsubscribe(this.OnDocumentSaved);
				this.Services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(this.OnDocumentClosed);
				this.Services.EventAggregator.GetEvent<DocumentRenamedEvent>().Unsubscribe(OnDocumentRenamed);
			}

			// The shared tab control is torn down only when this was the last document and its
			// project is new, holds loose files, or is no longer among the open tabs.
			var needsClosing = this._projectTabViewModel.Documents.Count == 0 && ((this._projectTabViewModel.Project != null && (this._projectTabViewModel.Project.IsNew || this._projectTabViewModel.Project.IsForLooseFiles)) || !this._projectTabViewModel.ApplicationTabsViewModel.Contains(this._projectTabViewModel));
			if (needsClosing && ParentTabControl != null)
			{
				ParentTabControl.UnbindHomePage();
				ParentTabControl.UnbindContent();
				this.ParentTabControl.ClearRecentlyUsedTabs();
				this.ParentTabControl = null;
			}

			// Clearing OpenItem here happens after _unbinding is set, so the setter skips
			// rebinding and the header becomes empty.
			this.OpenItem = null;
			this.TabItem = null;
			this.CloseCommand = null;
			this.ClickCommand = null;
			this._content = null;
		}

		private void UpdateHeader()
		{
			if (this.OpenItem != null)
			{
				this._header = this.OpenItem.Name;
			}

			base.RaisePropertyChanged("Header");
			base.RaisePropertyChanged("HeaderTooltip");
		}

		private void OnOpenItemPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			base.RaisePropertyChanged("DirtyFlag");
			base.RaisePropertyChanged("IsActive");
			// Any change to the item can affect the project's header, for example its modified
			// state.
			this._projectTabViewModel.UpdateHeader();
		}

		private void OnClick(DocumentTabViewModel documentTabViewModel)
		{
			if (documentTabViewModel != null)
			{
				this._services.EventAggregator.GetEvent<DocumentSelectedEvent>().Publish(new DocumentActionEventArgs(documentTabViewModel.OpenItem));
			}
		}
	} // DocumentTabViewModel
} // Infragistics.Prototypes.Shell.ApplicationTabs
