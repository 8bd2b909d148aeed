namespace Infragistics.Prototypes.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Provides <catref name="ExtendedTreeView"/> view in the UI to display hierarchical data or control hierarchical data content. 
    /// </summary>
    public  class ExtendedTreeView : TreeView
    {
        #region Private Fields

        private readonly ObservableCollection<object> _selectedItems;

        private ScrollViewer _scrollViewer;

        /// <summary>
        /// Maps each data item to its realized container, including nested items, because every
        /// ExtendedTreeViewItem reports its children here. Items without a realized container are
        /// absent, so lookups for them return null.
        /// </summary>
        private readonly Dictionary<object, ExtendedTreeViewItem> _treeViewItemsDataContext =
            new Dictionary<object, ExtendedTreeViewItem>();
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedTreeView"/> class. 
        /// </summary>
        public ExtendedTreeView()
        {
            this._selectedItems = new ObservableCollection<object>();
            this._selectedItems.CollectionChanged +=
                this.SelectedItemsCollectionChanged;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the ScrollViewer Template child..
        /// </summary>
        public ScrollViewer ScrollViewer
        {
            get
            {
                return this._scrollViewer;
            }
        }

        public ObservableCollection<object> SelectedItems
        {
            get
            {
                return this._selectedItems;
            }
        }

        /// <summary>
        /// Overriden from base - Respond to the applying of a style or template to the control, by caching the ScrollViewer part.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // ScrollViewer stays null if the template has no part with that name.
            this._scrollViewer = this.GetTemplateChild("ScrollViewer") as ScrollViewer;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the <see cref="ExtendedTreeViewItem"/>.
        /// </summary>
        /// <param name="dataContext">The data item.</param>
        /// <returns>The <see cref="ExtendedTreeViewItem"/> item.</returns>
        public ExtendedTreeViewItem GetTreeViewItem(object dataContext)
        {
            ExtendedTreeViewItem item;
            // Dictionary lookups reject a null key with an exception, so dataContext must not be
            // null.
            this._treeViewItemsDataContext.TryGetValue(dataContext, out item);
            return item;
        }

        /// <summary>
        /// Selects the item, keeping the other selected items only while Control is pressed.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        internal void SelectItem(ExtendedTreeViewItem item)
        {
            if (!this.SelectedItems.Contains(item.DataContext))
            {
                this.SelectedItems.Add(item.DataContext);
            }

            // With Control held, the clicked item is added and everything already selected stays
            // selected.
            bool isControlPressed = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
            if (isControlPressed)
            {
                return;
            }

            // The list is built before removing, because removing from the collection while
            // enumerating it would throw. The comparison is by reference.
            List<object> itemsToRemove = (from selectedItem in this.SelectedItems where selectedItem != item.DataContext select selectedItem).ToList();
            foreach (object itemToRemove in itemsToRemove)
            {
                this.SelectedItems.Remove(itemToRemove);
            }
        }

        /// <summary>
        /// Initializes a container to display the specified item.
        /// </summary>
        /// <param name="element">
        /// The container used to display the specified item.
        /// </param>
        /// <param name="item">
        /// The specified item.
        /// </param>
        internal void PrepareContainerForItemInTree(DependencyObject element, object item)
        {
            var treeViewItem = (ExtendedTreeViewItem)element;
            // A later container for the same item replaces the earlier entry.
            this._treeViewItemsDataContext[item] = treeViewItem;
            // A new or reused container takes its look from SelectedItems. The built-in IsSelected
            // is never kept true, so it plays no part.
            VisualStateManager.GoToState(treeViewItem, this.SelectedItems.Contains(item) ? "SelectedExtension" : "UnselectedExtension", true);
        }

        /// <summary>
        /// Clears references to an item and container.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        internal void ClearContainerForItemInTree(object item)
        {
            this._treeViewItemsDataContext.Remove(item);
        }

        /// <summary>
        /// The get container for item.
        /// </summary>
        /// <returns>
        /// The <see cref="DependencyObject"/>.
        /// </returns>
        internal DependencyObject GetContainerForItem()
        {
            // Every container, nested ones included, is created here, so each one gets the Tree
            // reference and the tree's ItemContainerStyle.
            return new ExtendedTreeViewItem() { Tree = this, Style = this.ItemContainerStyle };
        }

        /// <summary>
        /// The prepare container for item override.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            this.PrepareContainerForItemInTree(element, item);
        }

        /// <summary>
        /// The clear container for item override.
        /// </summary>
        /// <param name="element">
        /// The element.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            this.ClearContainerForItemInTree(item);
        }

        /// <summary>
        /// The get container for item override.
        /// </summary>
        /// <returns>
        /// The <see cref="DependencyObject"/>.
        /// </returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return this.GetContainerForItem();
        }

        /// <summary>
        /// The on items changed.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            // A Reset that leaves the tree empty carries no OldItems, so every selected item is
            // deselected here.
            if (e.Action == NotifyCollectionChangedAction.Reset && this.Items.Count == 0)
            {
                foreach (object item in this.SelectedItems.ToList())
                {
                    this.SelectedItems.Remove(item);
                }

                return;
            }

            // When OldItems is null, as for an Add, nothing is deselected.
            if (e.OldItems == null)
            {
                return;
            }

            foreach (object item in e.OldItems)
            {
                // Remove the items from SelectedItems
                if (this.SelectedItems.Contains(item))
                {
                    this.SelectedItems.Remove(item);
                }
            }
        }

        /// <summary>
        /// The on key down.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base handler is never called, so no key gets default tree handling. Arrow keys
            // are also marked handled so they stop here.
            if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
            {
                e.Handled = true;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Raised when the selected items collection of our treeview is changed
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void SelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove update visual states; other actions leave the containers as they
            // are.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // Items without a realized container are skipped. They get their state
                        // later, when their container is prepared.
                        foreach (var treeViewItem in from item in e.NewItems.OfType<object>() select this.GetTreeViewItem(item) into treeViewItem where treeViewItem != null select treeViewItem)
                        {
                            VisualStateManager.GoToState(treeViewItem, "SelectedExtension", true);
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var treeViewItem in from item in e.OldItems.OfType<object>() select this.GetTreeViewItem(item) into treeViewItem where treeViewItem != null select treeViewItem)
                        {
                            VisualStateManager.GoToState(treeViewItem, "UnselectedExtension", true);
                        }
                    }

                    break;
            }
        }
        #endregion
    }
}
