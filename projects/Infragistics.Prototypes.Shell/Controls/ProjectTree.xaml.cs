/*
 * Code-behind for a WPF user control that shows a project's folder tree in a list box and passes
 * the tree's mouse, keyboard, drag-and-drop and context-menu events to a ProjectTreeViewModel read
 * from the control's DataContext. Context-menu commands work in two steps: OnContextMenuOpening
 * records the right-clicked folder in _lastHighlightedItem, and each command handler acts on that
 * folder and then clears the field. Deleting goes through DeleteFolder, which stores _itemToDelete
 * and may show a confirmation dialog whose callback finishes the deletion. Expanding and
 * collapsing only toggle IsVisible on descendants of a flat item collection, and keyboard
 * navigation walks the visible items of that flat list. View-model events are subscribed when the
 * inner list box's DataContext is first set and are removed in Unbind.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Views.Controls;
using Infragistics.Prototypes.Shell.Controls.TreeListBox;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Shell.ProjectHome.Popups;
using System.Windows.Threading;
using Infragistics.Prototypes.Extensions;
using Infragistics.UX.Logging;


namespace Infragistics.Prototypes.Shell.Controls
{
	public partial class ProjectTree : UserControl
	{
		#region Members

		/// <summary>
		/// Set by OnContextMenuOpening and read and cleared by each menu command handler; closing
		/// the menu without choosing a command leaves it set.
		/// </summary>
		ProjectTreeItemViewModel _lastHighlightedItem;
		/// <summary>
		/// Holds the folder being deleted across the confirmation dialog's callback;
		/// DeleteFolderConfirmed clears it, while a cancelled dialog leaves it set.
		/// </summary>
		ProjectTreeItemViewModel _itemToDelete;
		/// <summary>
		/// Kept so that CloseContextMenu can close the open menu from outside; OnContextMenuClosed
		/// resets it to null.
		/// </summary>
		XamContextMenu _lastContextMenuOpened;

		/// <summary>
		/// Defaults to false. While false, only user-created folders can be deleted or renamed,
		/// dragging is cancelled and the new-design menu options are hidden.
		/// </summary>
		[LocalizationRequired(false)]
		public static readonly DependencyProperty UpdatesFileSystemProperty =
			DependencyProperty.Register(
				"UpdatesFileSystem",
				typeof(bool),
				typeof(ProjectTree),
				new PropertyMetadata(false));

		#endregion
		

		public ProjectTree()
		{
			InitializeComponent();

			// Unbind removes both of these subscriptions; the view-model subscriptions are added
			// later, in TreeListBoxDataContextChanged.
			this.TreeListBox.SelectionChanged += this.OnSelectionChanged;
			this.TreeListBox.DataContextChanged += this.TreeListBoxDataContextChanged;
		}

		#region Methods

		/// <summary>
		/// Differs from ViewModel_FolderMovementRejected only in the final argument to the dialog:
		/// false here for files, true there for a folder.
		/// </summary>
		void ViewModel_FilesMovementRejected( object sender, ProjectTreeOperationRejectedEventArgs e )
		{
			ProjectManagementConflictDialog.Show(
				e.MessageText,
				e.OkText,
				e.CancelText,
				e.Callback,
				e.FolderName,
				e.Files,
				e.SecondaryMessage,
				false );
		}

		void ViewModel_FolderMovementRejected( object sender, ProjectTreeOperationRejectedEventArgs e )
		{
			ProjectManagementConflictDialog.Show(
				e.MessageText,
				e.OkText,
				e.CancelText,
				e.Callback,
				e.FolderName,
				e.Files,
				e.SecondaryMessage,
				true );
		}

		void ViewModelMoveEnded( object sender, ProjectTreeMoveEndedEventArgs e )
		{
			// Selects and focuses the moved item after every move, but shows drop feedback only
			// when the last interaction was a Move.
			this.TreeListBox.SelectedItem = e.MovedItem;
			this.TreeListBox.SetFocusOnItem( e.MovedItem );

			if ( this.ViewModel.LastInteractionType == ProjectTreeInteractionType.Move )
			{
				this.TreeListBox.ShowDropFeedbackOnItem( e.MovedItem );
			}
		}

		/// <summary>
		/// Event handler for the XamContextMenu custom Infragistics event.
		/// </summary>
		void OnNewFolder( object sender, EventArgs e )
		{
			// Read into a local first; the field is cleared only after the action runs, and only
			// when a folder was recorded.
			var item = _lastHighlightedItem;
			if ( item != null )
			{
				this.AddNewSubFolderToNode( item );
				_lastHighlightedItem = null;
			}
		}

		/// <summary>
		/// Event handler for the XamContextMenu custom Infragistics event.
		/// </summary>
		void OnRenameFolder( object sender, EventArgs e )
		{
			var item = _lastHighlightedItem;
			if ( item != null )
			{
				// Setting IsRenaming starts an inline rename; the key handlers check it so that
				// Delete and F2 do nothing during an edit.
				item.IsRenaming = true;
				_lastHighlightedItem = null;
			}
		}

		/// <summary>
		/// Event handler for the XamContextMenu custom Infragistics event.
		/// </summary>
		void OnDeleteFolder( object sender, EventArgs e )
		{
			var item = _lastHighlightedItem;
			if ( item != null )
			{
				this.DeleteFolder( item );
				_lastHighlightedItem = null;
			}
		}

		/// <summary>
		/// Deletes the specified item.
		/// </summary>
		/// <param name="item"></param>
		void DeleteFolder( ProjectTreeItemViewModel item )
		{
			// Stored in a field because, when the dialog is shown, the deletion finishes later in
			// DeleteFolderCallback.
			_itemToDelete = item;
			if ( this.UpdatesFileSystem )
			{
				// The prompt is needed only in file-system mode and only when the subtree holds at
				// least one non-folder item; a folder that holds only empty subfolders is deleted
				// at once.
				if ( ProjectTreeViewModel.GetAllItemChildren( item ).Any( i => !i.IsFolder ) )
				{
					ProjectManagementConflictDialog.Show(
						SR.ProjectManagement_DeletingFolders( item.Name ),
						SR.ProjectManagement_DeleteAndArchiveContents,
						SR.ProjectManagement_Cancel,
						DeleteFolderCallback,
						item.Name );
					return;
				}
			}

			DeleteFolderConfirmed();
		}

		/// <summary>
		/// Called by a delete prompt in DeleteFolder()
		/// </summary>
		void DeleteFolderCallback( PopupMessageResultEventArgs obj )
		{
			// OK deletes and Cancel puts focus back on the folder; any other result does nothing.
			if ( obj.IsOk )
			{
				this.DeleteFolderConfirmed();
			}
			else if ( obj.IsCancel )
			{
				this.TreeListBox.SetFocusOnItem( _itemToDelete );
			}
		}

		void DeleteFolderConfirmed()
		{
			ProjectTreeItemViewModel deleted = null;

			// A new selection is chosen only when the selected, non-root folder is the one being
			// deleted, so that selection lands on a neighbour.
			if ( _itemToDelete == this.TreeListBox.SelectedItem && _itemToDelete.Parent != null )
			{
				var parent = _itemToDelete.Parent;
				// Only folder siblings are considered. For example, with folder siblings A, B and
				// C: deleting B selects C, deleting C selects B, and deleting the only folder
				// selects the parent.
				var children = parent.Children.Where( i => i.IsFolder ).ToList();

				// if we don't delete the last subFolder
				if ( children.Count > 0 && children.Last() != _itemToDelete )
				{
					deleted = children.Next( _itemToDelete );
				}
				// else if we don't delete the first subFolder
				else if ( parent.Children.Count > 0 && children.First() != _itemToDelete )
				{
					deleted = children.Previous( _itemToDelete );
				}
				else
				{
					deleted = _itemToDelete.Parent;
				}
			}

			// The replacement is computed before the view model deletes the folder, so the sibling
			// lookup sees the sibling list before the deletion.
			this.ViewModel.DeleteFolder( _itemToDelete );

			if ( deleted != null )
			{
				this.TreeListBox.SelectedItem = deleted;
				this.TreeListBox.Focus();
			}

			_itemToDelete = null;
		}

		void TreeListBoxOnDropOverItem( object sender, DropEventArgs e )
		{
			var hoverItem = e.Target as ProjectTreeItemViewModel;
			if ( hoverItem != null )
			{
				// Any dragged folder takes precedence over dragged files. Folders are moved one at
				// a time, in reverse order of the selection.
				var draggedFolders = e.Selection.OfType<ProjectTreeItemViewModel>().ToList();
				if ( draggedFolders.Any() )
				{
					draggedFolders.Reverse();

					foreach ( var selectedItem in draggedFolders )
					{
						this.ViewModel.MoveFolder( selectedItem, hoverItem );
					}
				}
				else
				{
					var draggedFiles = e.Selection.OfType<ProjectFileViewModel>().ToList();
					if ( draggedFiles.Any() )
					{
						this.ViewModel.MoveFilesToFolder( draggedFiles, hoverItem );
						// After files are dropped with nothing selected, the target folder becomes
						// the selection.
						if ( this.TreeListBox.SelectedItem == null )
						{
							this.TreeListBox.SelectedItem = hoverItem;
						}
					}
				}
			}
		}

		void OnContextMenuOpening( object sender, OpeningEventArgs e )
		{
			// Only the first clicked FrameworkElement is checked. If its DataContext is not a tree
			// item, the menu is cancelled at the end of this method.
			var element = e.GetClickedElements<FrameworkElement>().FirstOrDefault();
			if ( element != null )
			{
				var item = element.DataContext as ProjectTreeItemViewModel;
				if ( item != null )
				{
					var menu = sender as XamContextMenu;
					_lastContextMenuOpened = menu;

					var newScreenOption = menu.GetContextMenuItem( "NewScreenOption" );
					var newScreenpartOption = menu.GetContextMenuItem( "NewScreenpartOption" );
					var newStoryboardOption = menu.GetContextMenuItem( "NewStoryboardOption" );
					var newDesignSeparator = menu.Items.FirstOrDefault( x => x is XamMenuSeparator && ( (XamMenuSeparator)x ).Name == "NewDesignSeparator" ) as XamMenuSeparator;
					if ( newScreenOption != null )
					{
						// The new screen, storyboard and separator entries appear only in
						// file-system mode; the screen-part entry also requires
						// Features.SupportsScreenParts().
						newScreenOption.Visibility = ( this.UpdatesFileSystem ? Visibility.Visible : Visibility.Collapsed );
					}
					
					if ( newScreenpartOption != null )
					{
						newScreenpartOption.Visibility = ( Features.SupportsScreenParts() && this.UpdatesFileSystem ? Visibility.Visible : Visibility.Collapsed );
					}
					
					if ( newStoryboardOption != null )
					{
						newStoryboardOption.Visibility = ( this.UpdatesFileSystem ? Visibility.Visible : Visibility.Collapsed );
					}
					
					if ( newDesignSeparator != null )
					{
						newDesignSeparator.Visibility = ( this.UpdatesFileSystem ? Visibility.Visible : Visibility.Collapsed );
					}

					var deleteOption = menu.GetContextMenuItem( "DeleteContextOption" );
					var renameOption = menu.GetContextMenuItem( "RenameContextOption" );
					var openLocationOption = menu.GetContextMenuItem( "OpenFolderLocationContextOption" );

					if ( openLocationOption != null )
					{
						// On Mac the Finder wording is used; on other platforms the header reads
						// open folder location.
						openLocationOption.Header = ( EnvironmentHelper.IsMac ? SR.AppTabs_ContextMenuItemShowInFinder : SR.ProjectHome_ContextMenuItemOpenFolderLocation );
					}

					// Without file-system updates, only user-created folders can be deleted or
					// renamed, and open-location is offered only for folders that are not
					// user-created in a saved project. In file-system mode, any non-root folder
					// can be deleted or renamed.
					if ( !this.UpdatesFileSystem )
					{
						if ( deleteOption != null )  deleteOption.IsEnabled = item.IsUserCreated;
						if ( renameOption != null )  renameOption.IsEnabled = item.IsUserCreated;
						if ( openLocationOption != null ) openLocationOption.IsEnabled = !item.IsUserCreated && !ViewModel.Project.IsNew;
					}
					else
					{
						bool isFolder = !item.IsRoot;
						if ( deleteOption != null ) deleteOption.IsEnabled = isFolder;
						if ( renameOption != null ) renameOption.IsEnabled = isFolder;
						if ( openLocationOption != null ) openLocationOption.IsEnabled = !ViewModel.Project.IsNew;
					}

					// The highlight stays until OnContextMenuClosed clears it; the recorded item
					// is what the command handlers act on.
					_lastHighlightedItem = item;
					this.TreeListBox.HighlightedItem = item;				
										
					return;
				}
			}

			e.Cancel = true;
		}

		void ExpanderClick( object sender, RoutedEventArgs e )
		{
			// Toggles IsExpanded and then updates descendant visibility to match.
			var model = ( sender as FrameworkElement ).DataContext as ProjectTreeItemViewModel;
			if ( model != null )
			{
				if ( model.IsExpanded )
				{
					model.IsExpanded = false;
					this.HideSubFolders( model );
				}
				else
				{
					model.IsExpanded = true;
					this.ShowSubFolders( model );
				}
			}
		}

		/// <summary>
		/// Hides every descendant whatever its own IsExpanded value, and leaves that value
		/// unchanged so that ShowSubFolders can restore the previous layout.
		/// </summary>
		void HideSubFolders( ProjectTreeItemViewModel model )
		{
			foreach ( var i in model.Children )
			{
				i.IsVisible = false;
				HideSubFolders( i );
			}
		}

		/// <summary>
		/// Shows direct children and recurses only into expanded ones. For example, if A is
		/// expanded and holds B, which is collapsed and holds C, showing A reveals B and leaves C
		/// hidden.
		/// </summary>
		void ShowSubFolders( ProjectTreeItemViewModel model )
		{
			foreach ( var i in model.Children )
			{
				i.IsVisible = true;
				if ( i.IsExpanded )
					this.ShowSubFolders( i );
			}
		}

		void OnSelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			// The view model always receives the new selection, even when the change comes from
			// outside (IsSelectingItems).
			var selectedItem = this.TreeListBox.SelectedItem as ProjectTreeItemViewModel;

			if ( this.ViewModel != null )
			{
				this.ViewModel.SelectedItem = selectedItem;
			}
			
			if ( this.IsSelectingItems )
			{
				// the selection is performed from the navigation hierarchy, therefore skip selecting the item in the tree
				return;
			}

			// not from tabs
			if ( this.ViewModel != null )
			{
				// Clears the selected flag on every folder and then marks only the new item, so at
				// most one folder is flagged by this path.
				this.ViewModel.UnselectAllFolders( false );
				if ( selectedItem != null )
				{
					selectedItem.IsSelected = true;
				}

				// notify project tree has been updated
				this.ViewModel.RaiseChange();

				if ( this.TreeNodesSelectionChanged != null )
				{
					// Forwards the removed and added items together with the list box's full
					// selection.
					this.TreeNodesSelectionChanged( sender, new TreeListBoxSelectionChangedEventArgs( e.RemovedItems, e.AddedItems, this.TreeListBox.SelectedItems ) );
				}
			}
		}

		void OnTreeListBoxKeyUp( object sender, KeyEventArgs e )
		{
			// Responds to Delete, or to Backspace on Mac. Root folders (no Parent) and a folder
			// being renamed are never deleted. Outside file-system mode, only user-created folders
			// are deleted.
			if ( e.Key == Key.Delete || EnvironmentHelper.IsMac && e.Key == Key.Back )
			{
				ProjectTreeItemViewModel item = this.TreeListBox.SelectedItem as ProjectTreeItemViewModel;
				if ( item != null )
				{
					if ( this.UpdatesFileSystem || item.IsUserCreated )
					{
						if ( item.Parent != null && !item.IsRenaming )
						{
							this.DeleteFolder( item );
						}
					}
				}
			}
		}

		void OnTreeListBoxKeyDown( object sender, KeyEventArgs e )
		{
			// Left and Right collapse or expand a non-root folder that has subfolders; in every
			// other case they scroll horizontally by one AutoScrollIncrement.
			if ( e.Key == Key.Left || e.Key == Key.Right )
			{
				ProjectTreeItemViewModel item = this.TreeListBox.SelectedItem as ProjectTreeItemViewModel;
				bool scroll = true;
				if ( item != null && !item.IsRoot && item.HasSubFolders )
				{
					if ( e.Key == Key.Left && item.IsExpanded )
					{
						item.IsExpanded = false;
						this.HideSubFolders( item );
						scroll = false;
					}
					else if ( e.Key == Key.Right && !item.IsExpanded )
					{
						item.IsExpanded = true;
						this.ShowSubFolders( item );
						scroll = false;
					}
				}

				if ( scroll )
				{
					if ( e.Key == Key.Left )
					{
						this.ScrollToLeft();
					}
					else if ( e.Key == Key.Right )
					{
						this.ScrollToRight();
					}
				}
			}
			else if ( e.Key == Key.Down || e.Key == Key.Up )
			{
				var selectedItem = this.TreeListBox.SelectedItem as ProjectTreeItemViewModel;
				if ( selectedItem != null )
				{
					// Up and Down step through visible items only, in FlatCollection order, and do
					// nothing past either end. If the selection is not in the list, IndexOf gives
					// -1, so Down selects the first visible item and Up does nothing.
					var list = this.ViewModel.FlatCollection.Where( i => i.IsVisible ).ToList();
					int index = list.IndexOf( selectedItem );

					if ( e.Key == Key.Down )
					{
						if ( index + 1 < list.Count )
						{
							this.TreeListBox.SelectedItem = list[index + 1];
						}
					}
					else if ( e.Key == Key.Up )
					{
						if ( index > 0 )
						{
							this.TreeListBox.SelectedItem = list[index - 1];
						}
					}
				}
			}
			else if ( e.Key == Key.F2 || e.Key == Key.Enter )
			{
				ProjectTreeItemViewModel item = this.TreeListBox.SelectedItem as ProjectTreeItemViewModel;
				// Enter and F2 start a rename only on renamable items that are not already being
				// renamed.
				if ( item != null && item.IsRenamable && !item.IsRenaming )
				{
					item.IsRenaming = true;
				}
			}
			else if ( e.Key == Key.Home || e.Key == Key.PageUp || e.Key == Key.End || e.Key == Key.PageDown )
			{
				// PageUp and PageDown act like Home and End and jump to the first or last visible
				// item rather than moving by a page.
				if ( this.TreeListBox.SelectedItem is ProjectTreeItemViewModel )
				{
					var list = this.ViewModel.FlatCollection.Where( i => i.IsVisible ).ToList();
					if ( e.Key == Key.Home || e.Key == Key.PageUp )
					{
						this.TreeListBox.SelectedItem = list.First();
					}
					else if ( e.Key == Key.End || e.Key == Key.PageDown )
					{
						this.TreeListBox.SelectedItem = list.Last();
					}
				}
			}
		}

		/// <summary>
		/// Event handler for the ListBox.DragStarting custom event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void TreeListBoxOnDragStarting( object sender, CancelEventArgs e )
		{
			var item = sender as ProjectTreeItemViewModel;
			// Dragging is allowed only in file-system mode and never for the root.
			e.Cancel = !this.UpdatesFileSystem || ( item != null && item.IsRoot );
		}

		void OnContextMenuClosed( object sender, EventArgs e )
		{
			// _lastHighlightedItem is not reset here; it stays until a command uses it or the next
			// menu opens.
			this.TreeListBox.HighlightedItem = null;
			_lastContextMenuOpened = null;
		}

		void OnOpenFolderLocation( object sender, EventArgs e )
		{
			var item = _lastHighlightedItem;
			if ( item != null )
			{
				// Opens the folder's FullName location through the OpenFolder extension.
				item.FullName.OpenFolder();
				_lastHighlightedItem = null;
			}
		}

		void TreeListBoxOnDragOverItem( object sender, DragOverItemEventArgs e )
		{
			var hoverItem = sender as ProjectTreeItemViewModel;
			if ( hoverItem != null )
			{
				// Hovering over a collapsed folder that has an expander expands it, so nested
				// folders become drop targets during the drag.
				if ( hoverItem.IsExpanderVisible && !hoverItem.IsExpanded )
				{
					hoverItem.IsExpanded = true;
					this.ShowSubFolders( hoverItem );
				}

				// The checks below apply only when the selection holds one folder; for file drags,
				// the Cancel flag is left as it was.
				var draggedFolder = e.Selection.OfType<ProjectTreeItemViewModel>().SingleOrDefault();
				if ( draggedFolder != null )
				{
					// cancel if its the same folder, or you are dropping inside something that is already its parent or child
					if (	draggedFolder.Parent == null ||
							draggedFolder == hoverItem || 
							draggedFolder.Parent == hoverItem ||
							this.ViewModel.IsChildOf( hoverItem, draggedFolder )
					   )
					{
						// Root folders (no Parent) are also rejected here, because they cannot be
						// moved.
						e.CancelEventArgs.Cancel = true;
					}
					else
					{
						e.CancelEventArgs.Cancel = false;
					}
				}
			}
		}

		void OnNewScreen( object sender, EventArgs e )
		{
			var item = _lastHighlightedItem;
			if ( item != null )
			{
				// Like the other menu commands, this acts on the folder recorded when the menu
				// opened and then clears that record.
				this.ViewModel.CreateNewScreenInFolder( item );
				_lastHighlightedItem = null;
			}
		}

		void OnNewScreenpart( object sender, EventArgs e )
		{
			var item = _lastHighlightedItem;
			if ( item != null )
			{
				this.ViewModel.CreateNewScreenpartInFolder( item );
				_lastHighlightedItem = null;
			}
		}

		void OnNewStoryboard( object sender, EventArgs e )
		{
			var item = _lastHighlightedItem;
			if ( item != null )
			{
				this.ViewModel.CreateNewStoryboardInFolder( item );
				_lastHighlightedItem = null;
			}
		}

		void TreeListBoxDataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
		{
			// Subscribes only when the DataContext goes from null to a value. A later change from
			// one view model to another does not add handlers, and Unbind expects the view model
			// that received them.
			if ( e.OldValue == null )
			{
				this.ViewModel.MoveEnded += this.ViewModelMoveEnded;
				this.ViewModel.FolderMovementRejected += this.ViewModel_FolderMovementRejected;
				this.ViewModel.FilesMovementRejected += this.ViewModel_FilesMovementRejected;
				this.ViewModel.FilesMovementEnded += ViewModelFilesMovementEnded;
				this.ViewModel.FolderAdded += ViewModelFolderAdded;
				this.ViewModel.RenameEnded += ViewModelRenameEnded;
			}
		}

		void ViewModelFilesMovementEnded( object sender, ProjectTreeMoveEndedEventArgs e )
		{
			// After files are moved, drop feedback is shown on the item reported as moved.
			this.TreeListBox.ShowDropFeedbackOnItem( e.MovedItem );
		}

		void ViewModelRenameEnded( object sender, ProjectTreeMoveEndedEventArgs e )
		{
			// A successful rename selects the folder. A duplicate name reports a validation
			// failure on the item, naming the trimmed new folder name.
			if (!e.FolderNameAlreadyExists )
			{
				this.TreeListBox.SelectedItem = e.MovedItem;
			}
			else
			{
				e.MovedItem.OnEditableTextAlternativeValidationFailed( new EditableTextValidationFailedEventArgs( SR.ProjectHome_FolderNameAlreadyInUse( e.MovedItem.NewFolderName.Trim() ) ) );
			}
		}

		void ViewModelFolderAdded( object sender, ProjectTreeFolderAddedEventArgs e )
		{
			// ScrollToItem defers the scroll, so the new folder can be laid out before the list
			// box scrolls to it.
			this.ScrollToItem( e.AddedFolder );
		}
		#endregion

		#region Properties

		public bool UpdatesFileSystem
		{
			get { return (bool)GetValue( UpdatesFileSystemProperty ); }
			set { SetValue( UpdatesFileSystemProperty, value ); }
		}

		/// <summary>
		/// Set by callers that drive selection from elsewhere; while it is true, OnSelectionChanged
		/// skips the folder flag updates and the TreeNodesSelectionChanged event.
		/// </summary>
		public bool IsSelectingItems { get; set; }

		public bool IsRenaming
		{
			// True while any item in the flat collection is being renamed.
			get { return this.ViewModel.FlatCollection.Any( i => i.IsRenaming ); }
		}

		ProjectTreeViewModel ViewModel
		{
			// Read from the control's DataContext on every call, so this is null until a
			// ProjectTreeViewModel is assigned.
			get { return this.DataContext as ProjectTreeViewModel; }
		}

		#endregion

		#region Public Methods

		public void Unbind()
		{
			// Undoes the constructor subscriptions and those added in
			// TreeListBoxDataContextChanged; ViewModel must still be set when this is called.
			this.TreeListBox.SelectionChanged -= this.OnSelectionChanged;
			this.TreeListBox.DataContextChanged -= this.TreeListBoxDataContextChanged;
			this.ViewModel.MoveEnded -= this.ViewModelMoveEnded;
			this.ViewModel.FolderMovementRejected -= this.ViewModel_FolderMovementRejected;
			this.ViewModel.FilesMovementRejected -= this.ViewModel_FilesMovementRejected;
			this.ViewModel.FilesMovementEnded -= ViewModelFilesMovementEnded;
			this.ViewModel.FolderAdded -= ViewModelFolderAdded;
			this.ViewModel.RenameEnded -= ViewModelRenameEnded;
		}

		public void Unselect()
		{
			// Clearing the selection raises OnSelectionChanged, which passes null to the view
			// model.
			this.TreeListBox.SelectedItem = null;
		}

		/// <summary>
		/// Adds a new subFolder to the specified item
		/// </summary>
		/// <param name="parent"></param>
		public void AddNewSubFolderToNode( ProjectTreeItemViewModel parent )
		{
			if ( parent != null )
			{
				// The mode flag tells the item whether the new subfolder should also be created on
				// disk.
				parent.AddNewSubfolder( this.UpdatesFileSystem );
			}
		}

		/// <summary>
		/// Adds a new subFolder to the selected item
		/// </summary>
		public void AddNewSubFolderToSelectedNode()
		{
			object item = this.TreeListBox.SelectedItem;
			ProjectTreeItemViewModel parent = null;
			// With no selection, the folder is added under the first entry of the flat collection.
			// If the selection is not a tree item, nothing is added.
			if ( item == null && this.ViewModel.FlatCollection.Count > 0 )
			{
				parent = this.ViewModel.FlatCollection[0];
			}
			else if ( this.TreeListBox.SelectedItem != null )
			{
				parent = this.TreeListBox.SelectedItem as ProjectTreeItemViewModel;
			}

			if ( parent != null )
			{ 
				this.AddNewSubFolderToNode( parent );
			}
		}

		public void CloseContextMenu()
		{
			if ( _lastContextMenuOpened != null )
			{
				// Closing the menu raises OnContextMenuClosed, which clears this field and the
				// highlight.
				_lastContextMenuOpened.IsOpen = false;
			}
		}

		public void SelectExpandAndScrollToItem( ProjectTreeItemViewModel item )
		{
			// Selects the item first, then makes its ancestors expanded and visible, so the scroll
			// finds a row that is laid out.
			this.TreeListBox.SelectedItem = item;
			this.ExpandAllItemAncestors( item );
			this.ScrollToItem( item );
		}

		public void ScrollToItem( ProjectTreeItemViewModel item )
		{

			if ( item != null )
			{
				// Deferred through the Dispatcher and preceded by UpdateLayout, so that rows just
				// made visible have been measured. The position in FlatCollection is used as the
				// index into Items, which assumes both lists share the same order.
				this.Dispatcher.BeginInvoke( () =>
				{
					this.UpdateLayout();
					this.TreeListBox.ScrollIntoView( this.TreeListBox.Items[this.ViewModel.FlatCollection.IndexOf( item )] );
				} );
			}
		}
	
		public void ScrollToLeft()
		{
			// Moves by the drag-drop target's AutoScrollIncrement, the same step used during drag
			// auto-scroll.
			this.TreeListBox.ScrollViewer.ScrollToHorizontalOffset( this.TreeListBox.ScrollViewer.HorizontalOffset - this.ListBoxDragDropTarget.AutoScrollIncrement );
		}
		public void ScrollToRight()
		{
			this.TreeListBox.ScrollViewer.ScrollToHorizontalOffset( this.TreeListBox.ScrollViewer.HorizontalOffset + this.ListBoxDragDropTarget.AutoScrollIncrement );
		}


		#endregion

		#region Event Handlers

		/// <summary>
		/// Raised only when the view model is present and IsSelectingItems is false.
		/// </summary>
		public event EventHandler<TreeListBoxSelectionChangedEventArgs> TreeNodesSelectionChanged;

		#endregion

		#region Private Methods

		/// <summary>
		/// Walks up from the item to the root, making each node visible and marking each parent
		/// expanded. Siblings are not revealed, because ShowSubFolders is not called.
		/// </summary>
		void ExpandAllItemAncestors( ProjectTreeItemViewModel item )
		{
			if ( item != null )
			{
				if ( !item.IsVisible )
				{
					item.IsVisible = true;
				}

				if ( item.Parent != null )
				{
					if ( !item.Parent.IsExpanded )
					{
						item.Parent.IsExpanded = true;
					}

					this.ExpandAllItemAncestors( item.Parent );
				}
			}
		}
		#endregion

	}
}
