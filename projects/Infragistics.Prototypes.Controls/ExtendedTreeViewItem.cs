namespace Infragistics.Prototypes.Controls
{
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Represents an extended <see cref="TreeViewItem"/>.
    /// </summary>
    [TemplateVisualState(Name = "SelectedExtension", GroupName = "SelectionExtensionStates")]
    [TemplateVisualState(Name = "UnselectedExtension", GroupName = "SelectionExtensionStates")]
    public class ExtendedTreeViewItem : TreeViewItem
    {
        #region Constants

        /// <summary>
        /// Identifies the IsSelectable dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectableProperty = DependencyProperty.Register(
            "IsSelectable",
            typeof(bool),
            typeof(ExtendedTreeViewItem),
            null);
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Parent Container(ie: TreeView) of this item.
        /// </summary>
        public ExtendedTreeView Tree
        {
            // This must be set before the item creates or prepares children; every override below
            // dereferences it. GetContainerForItem sets it.
            get;

            set;
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether this item is selectable.
        /// If False , then this will not be selected when clicking on it.
        /// </summary>
        public bool IsSelectable
        {
            get
            {
                return (bool)this.GetValue(IsSelectableProperty);
            }

            set
            {
                this.SetValue(IsSelectableProperty, value);
            }
        }

        #region Protected Methods

        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">
        /// Element used to display the specified item.
        /// </param>
        /// <param name="item">
        /// Specified item to display.
        /// </param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // Nested containers are registered in the tree-wide map so selection changes can reach
            // them.
            this.Tree.PrepareContainerForItemInTree(element, item);
        }

        /// <summary>
        /// Undoes the effects of the PrepareContainerForItemOverride method.
        /// </summary>
        /// <param name="element">
        /// Element used to display the specified item.
        /// </param>
        /// <param name="item">
        /// Specified item to display.
        /// </param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            this.Tree.ClearContainerForItemInTree(item);
        }

        /// <summary>
        /// Raised when the left mouse button is pressed down over this item.
        /// </summary>
        /// <param name="e">
        /// The MouseButtonEventArgs describes the conditions under which the Mouse.LeftButtonDown attached event reached an element.
        /// </param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // IsSelectable defaults to false, so clicks do nothing unless it is enabled. The base
            // handler is not called, so the default click handling of TreeViewItem never runs.
            if (this.IsSelectable)
            {
                this.Tree.SelectItem(this);
            }
        }

        /// <summary>
        /// This method is always called before any other method defined on INotifyCollectionChanged. 
        /// </summary>
        /// <param name="e">
        /// Arguments of the event being raised.
        /// </param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            if (e.OldItems == null)
            {
                return;
            }

            // Children removed from this item are also dropped from the tree's selection.
            foreach (object item in e.OldItems)
            {
                // Remove the items from SelectedItems in Tree
                if (this.Tree.SelectedItems.Contains(item))
                {
                    this.Tree.SelectedItems.Remove(item);
                }
            }
        }

        /// <summary>
        /// Raises the Selected event.
        /// </summary>
        /// <param name="e">
        /// The EventArgs that contains the event data.
        /// </param>
        protected override void OnSelected(RoutedEventArgs e)
        {
            // The built-in selection is undone at once, so selection lives only in
            // Tree.SelectedItems and the SelectionExtensionStates visuals. Because the base is not
            // called, the Selected event is not raised.
            this.IsSelected = false;
        }

        /// <summary>
        /// The get container for item override.
        /// </summary>
        /// <returns>
        /// The <see cref="DependencyObject"/>.
        /// </returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Children come from the tree so they carry the same Tree reference and style.
            return this.Tree.GetContainerForItem();
        }

        #endregion

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Focusing an item would otherwise select it; the base handler is skipped as well.
            this.IsSelected = false;
        }
    }
}
