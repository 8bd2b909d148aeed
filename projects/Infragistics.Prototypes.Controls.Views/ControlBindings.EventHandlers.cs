/*
 * Turns left-button mouse events on controls and tree views into click and double-click actions,
 * and mirrors a TreeView's selection, expansion and collapse into its tree model. The click
 * handlers attach through Subscribe and detach through Unsubscribe. Each one records itself in a
 * shared last-handler field when the button goes down, and it acts on a later event only if it is
 * still the handler recorded there, so a press on one control and a release over another do not
 * fire. Control handlers pass the control's Tag to their IActionInvoker, while the tree handler
 * finds the clicked TreeViewItem by hit-testing and passes that item's Tag. TreeListener hooks the
 * TreeView's selection event and, recursively, each item's Expanded, Collapsed and
 * collection-change events, and forwards each one to a static action on the model with the item's
 * Tag.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// Represents a class that contains bindings for controls.
    /// </summary>
    public static partial class ControlBindings
    {
        #region ControlClickHandler
        partial class ControlDoubleClickHandler<T> : ICustomEventHandler<T> where T : Control
        {
            #region Methods
            #region Public
            /// <summary>
            /// Both handlers are attached with handledEventsToo set to true, so they still run when
            /// an element inside the control has already marked the mouse event handled.
            /// </summary>
            public void Subscribe(T control)
            {
                control.AddHandler(UIElement.MouseLeftButtonUpEvent, _mouseUp, true);
                control.AddHandler(UIElement.MouseLeftButtonDownEvent, _mouseDown, true);
            }

            /// <summary>
            /// Besides removing both handlers, this clears the shared last-handler field if it
            /// points at this instance, so that field does not keep referring to a detached
            /// handler.
            /// </summary>
            public void Unsubscribe(T control)
            {
                control.RemoveHandler(UIElement.MouseLeftButtonUpEvent, _mouseUp);
                control.RemoveHandler(UIElement.MouseLeftButtonDownEvent, _mouseDown);

                if (_LastControlClickHandler == this)
                {
                    _LastControlClickHandler = null;
                }
            }
            #endregion

            #region Event Methods
            private void LeftButtonDown(object source, MouseButtonEventArgs e)
            {
                // Marks this instance as the one that saw the latest press. A release is acted on
                // only by the handler recorded here.
                _LastControlClickHandler = this;
            }

            private void LeftButtonUp(object source, MouseButtonEventArgs e)
            {
                // The sender is the control the handler was attached to in Subscribe, so this cast
                // holds for any subscribed T.
                var control = (System.Windows.Controls.Control)source;

                // An even ClickCount means the second, fourth, sixth release of a click run fires the
                // action. The first release does not, so a single click does nothing and a
                // double-click invokes the action once.
                if (_LastControlClickHandler == this &&
                    e.ClickCount % 2 == 0)
                {
                    _invoker.Invoke(control.Tag);
                }
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// This is the single-click counterpart of ControlDoubleClickHandler. It fires on releases
        /// with an odd ClickCount, so a double-click invokes the action once, on the first release,
        /// and ignores the second release.
        /// </summary>
        class ControlClickHandler<T> : ICustomEventHandler<T> where T : Control
        {
            #region Fields
            /// <summary>
            /// The delegates are created once in the constructor and kept in fields, so Subscribe
            /// and Unsubscribe pass the same handlers to AddHandler and RemoveHandler.
            /// </summary>
            private readonly IActionInvoker _invoker;
            private readonly MouseButtonEventHandler _mouseUp;
            private readonly MouseButtonEventHandler _mouseDown;
            #endregion

            #region Methods
            #region Constructors
            public ControlClickHandler(IActionInvoker invoker)
            {
                _invoker = invoker;
                _mouseDown = LeftButtonDown;
                _mouseUp = LeftButtonUp;
            }
            #endregion

            #region Public
            public void Subscribe(T control)
            {
                control.AddHandler(UIElement.MouseLeftButtonUpEvent, _mouseUp, true);
                control.AddHandler(UIElement.MouseLeftButtonDownEvent, _mouseDown, true);
            }

            public void Unsubscribe(T control)
            {
                control.RemoveHandler(UIElement.MouseLeftButtonUpEvent, _mouseUp);
                control.RemoveHandler(UIElement.MouseLeftButtonDownEvent, _mouseDown);

                // Clearing the shared field only when it holds this instance leaves another
                // handler's recorded press intact.
                if (_LastControlDoubleClickHandler == this)
                {
                    _LastControlDoubleClickHandler = null;
                }
            }
            #endregion

            #region Event Methods
            private void LeftButtonDown(object source, MouseButtonEventArgs e)
            {
                _LastControlDoubleClickHandler = this;
            }

            private void LeftButtonUp(object source, MouseButtonEventArgs e)
            {
                var control = (System.Windows.Controls.Control)source;

                // Example: a double-click gives ClickCount 1 and then 2. Only the release with 1
                // passes this test, and only if no other handler took a press in between.
                if (_LastControlDoubleClickHandler == this &&
                    e.ClickCount % 2 == 1)
                {
                    _invoker.Invoke(control.Tag);
                }
            }
            #endregion
            #endregion
        }
        #endregion

        #region TreeItemClickHandler
        /// <summary>
        /// Detects double-clicks on tree items from the timing of button-down events rather than
        /// from ClickCount. Two presses on the same TreeViewItem less than 500 ms apart invoke the
        /// action with the item's Tag cast to TreeItem.
        /// </summary>
        class TreeItemDoubleClickHandler : ICustomEventHandler<TreeView>
        {
            #region Constructors
            public TreeItemDoubleClickHandler(IActionInvoker invoker)
            {
                _invoker = invoker;

                _eventHandler = LeftButtonDown;
            }
            #endregion

            #region Methods
            #region Public
            public void Subscribe(TreeView tree)
            {
                // Only button-down is hooked. handledEventsToo is true so that presses already
                // marked handled by elements inside the tree still arrive.
                tree.AddHandler(TreeView.MouseLeftButtonDownEvent, _eventHandler, true);
            }

            public void Unsubscribe(TreeView tree)
            {
                tree.RemoveHandler(TreeView.MouseLeftButtonDownEvent, _eventHandler);

                // Clears the static owner of the pending press if it is this instance, so the next
                // press on any tree starts a fresh pair and the static field stops referencing
                // this handler.
                if (_LastClickHandler == this)
                {
                    _LastClickHandler = null;
                }
            }
            #endregion

            #region Utilities
            /// <summary>
            /// Gets the UI elements out of a parent element based on the click event
            /// <remarks>
            /// This makes the assumption that it is not
            /// possible to have a TreeViewItem as a direct
            /// child of a TreeView or another TreeViewItem
            /// </remarks>
            /// </summary>
            /// <param name="rootElement">The parent element of the UI element that we are looking for</param>
            /// <param name="e">The mouse button event args provided by the clickje event handler</param>
            /// <returns>The UI element</returns>
            static T GetUiElement<T>(UIElement rootElement, MouseButtonEventArgs e)
               where T : FrameworkElement
            {

                // Hit-tests at the pointer position relative to the host root, which is what
                // GetPosition(null) gives. It returns the first element of type T in the order
                // FindElementsInHostCoordinates yields them, or null when the press is over no T.
                foreach (UIElement hit in VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(null), rootElement))
                {
                    T element = hit as T;
                    if (element != null)
                    {
                        return element;
                    }
                }
                return null;
            }
            #endregion
            #endregion

            #region Event Methods
            private void LeftButtonDown(object source, MouseButtonEventArgs e)
            {
                var parentTreeView = (TreeView)source;
                // treeViewItem is null when the press lands on the tree outside any item.
                var treeViewItem = GetUiElement<TreeViewItem>(parentTreeView, e);
                var now = DateTime.UtcNow;

                // A press counts as the second of a pair only when this same handler recorded the
                // previous press and that press hit the same non-null item.
                if (_LastClickHandler == this &&
                    treeViewItem != null &&
                    _LastClickItem == treeViewItem)
                {
                    var timeSinceLastClick = now - _LastClickTime;

                    // Example: presses at 0 ms and 350 ms on one item fire the action. Presses at
                    // 0 ms and 600 ms do not, and the second press becomes the first press of a
                    // new pair.
                    if (timeSinceLastClick.TotalMilliseconds < 500)
                    {
                        _invoker.Invoke(((TreeItem)treeViewItem.Tag));
                        // Setting the time to MinValue makes the gap to the next press huge, so a
                        // third quick press starts a new pair instead of firing again. A fourth
                        // press within 500 ms of the third fires again.
                        _LastClickTime = DateTime.MinValue;

                        return;
                    }
                }
                // Any press that does not fire becomes the first press of a possible pair. That
                // includes a press on empty space, which records a null item that can never match.
                _LastClickHandler = this;
                _LastClickItem = treeViewItem;
                _LastClickTime = now;
            }
            #endregion

            #region Fields
            readonly IActionInvoker _invoker;
            private readonly MouseButtonEventHandler _eventHandler;
            /// <summary>
            /// These three fields are static, so all TreeItemDoubleClickHandler instances share one
            /// pending press, and a press on another tree replaces it.
            /// </summary>
            private static TreeItemDoubleClickHandler _LastClickHandler;
            private static object _LastClickItem;
            private static DateTime _LastClickTime;
            #endregion
        }
        #endregion

        /// <summary>
        /// Keeps a Tree model in step with a TreeView control. Items present when Register runs are
        /// hooked by walking the tree. Items added later are hooked from collection-change events,
        /// and removed items are unhooked the same way.
        /// </summary>
        class TreeListener
        {
            #region Methods
            #region Constructors
            public TreeListener(Model.Views.Controls.Tree model, TreeView control)
            {
                _model = model;
                _control = control;
            }
            #endregion

            #region Public
            public void Register()
            {
                _control.SelectedItemChanged += OnItemSelected;

                // Precondition: every entry in Items is a TreeViewItem, because RegisterTreeItem
                // dereferences whatever this cast returns.
                for (var i = 0; i < _control.Items.Count; i += 1)
                {
                    RegisterTreeItem(_control.Items[i] as TreeViewItem);
                }

                // The root Items collection uses the same OnCollectionChanged as the nested items,
                // so top-level additions are also registered recursively.
                var notifyCollection = _control.Items as System.Collections.Specialized.INotifyCollectionChanged;
                notifyCollection.CollectionChanged += OnCollectionChanged;
            }
            #endregion

            #region Private
            /// <summary>
            /// Walks the visual parents upward and returns true at the first ViewContent whose Tag,
            /// cast to Content, has an OwnerView that is not a ScreenPart. ViewContent ancestors
            /// owned by a ScreenPart are passed over and the walk continues. Reaching the root
            /// without finding such an ancestor returns false.
            /// </summary>
            private static bool IsInVisualTree(TreeViewItem item)
            {
                for (var parent = VisualTreeHelper.GetParent(item); parent != null; parent = VisualTreeHelper.GetParent(parent))
                {
                    var content = parent as Infragistics.Prototypes.Controls.ViewContent;

                    if (content != null)
                    {
                        var element = (Model.Views.Content)content.Tag;
                        var view = element.OwnerView;
                        if (!(view is Infragistics.Prototypes.Model.Views.ScreenPart))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Hooks the item and then recurses into its children, so a whole subtree is covered.
            /// UnregisterTreeItem mirrors these steps, so removing a branch detaches the handlers
            /// added here.
            /// </summary>
            private void RegisterTreeItem(TreeViewItem item)
            {
                item.Expanded += OnItemExpanded;
                item.Collapsed += OnItemCollapsed;

                var notifyCollection = item.Items as System.Collections.Specialized.INotifyCollectionChanged;
                notifyCollection.CollectionChanged += OnCollectionChanged;

                for (var i = 0; i < item.Items.Count; i += 1)
                {
                    RegisterTreeItem(item.Items[i] as TreeViewItem);
                }
            }

            private void UnregisterTreeItem(TreeViewItem item)
            {
                item.Expanded -= OnItemExpanded;
                item.Collapsed -= OnItemCollapsed;

                var notifyCollection = item.Items as System.Collections.Specialized.INotifyCollectionChanged;
                notifyCollection.CollectionChanged -= OnCollectionChanged;

                for (var i = 0; i < item.Items.Count; i += 1)
                {
                    UnregisterTreeItem(item.Items[i] as TreeViewItem);
                }
            }
            #endregion

            #region Event Methods
            /// <summary>
            /// Shared by the root collection and each registered item's collection. Old items are
            /// unhooked before new ones are hooked. A Reset notification carries neither list, so
            /// it changes no subscriptions.
            /// </summary>
            private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                if (e.OldItems != null)
                {
                    for (var i = 0; i < e.OldItems.Count; i += 1)
                    {
                        var item = (TreeViewItem)e.OldItems[i];
                        UnregisterTreeItem(item);
                    }
                }

                if (e.NewItems != null)
                {
                    for (var i = 0; i < e.NewItems.Count; i += 1)
                    {
                        var item = (TreeViewItem)e.NewItems[i];
                        RegisterTreeItem(item);
                    }
                }
            }

            private void OnItemSelected(object sender, RoutedPropertyChangedEventArgs<object> e)
            {
                // Only non-null selections are handled. An item that IsInVisualTree rejects is
                // deselected through its parent tree instead of being reported. An accepted item
                // passes its Tag, which must be a TreeItem, to the model's SelectItemAction
                // together with _model.
                if (e.NewValue != null)
                {
                    var treeItem = (TreeViewItem)e.NewValue;

                    if (!IsInVisualTree(treeItem))
                    {
                        var tree = treeItem.GetParentTreeView();
                        if (tree != null)
                            tree.SelectItem(null);
                    }
                    else
                    {
                        var item = (Model.Views.Controls.TreeItem)treeItem.Tag;

                        Model.Views.Controls.ItemsControl<TreeItem, TreeItemEventArgs>.SelectItemAction.Invoke(_model, item);
                    }
                }
            }

            private void OnItemExpanded(object sender, RoutedEventArgs e)
            {
                // The sender is the TreeViewItem hooked in RegisterTreeItem. Its Tag must be a
                // TreeItem, and it goes to the matching static Tree action with _model.
                // OnItemCollapsed works the same way.
                var treeItem = (TreeViewItem)sender;
                var item = (Model.Views.Controls.TreeItem)treeItem.Tag;

                Model.Views.Controls.Tree.ExpandItemAction.Invoke(_model, item);
            }

            private void OnItemCollapsed(object sender, RoutedEventArgs e)
            {
                var treeItem = (TreeViewItem)sender;
                var item = (Model.Views.Controls.TreeItem)treeItem.Tag;

                Model.Views.Controls.Tree.CollapseItemAction.Invoke(_model, item);
            }
            #endregion
            #endregion

            #region Fields
            private readonly Model.Views.Controls.Tree _model;
            private readonly TreeView _control;
            #endregion
        }
    }
}
