/*
 * Hosts a configured view's rendered content and turns raw pointer input into the data model's
 * click, double-click, right-click, mouse-over and mouse-out actions. Every move and every
 * button-down hit-tests the pointer position and maps hit elements to data objects through the
 * render context. From these it keeps an ordered stack of the controls under the pointer, and
 * fires out and over actions from the differences between successive stacks. Button-down records
 * the control or ancestor group that handles the click, and button-up fires its action only if the
 * same target still handles it. Configure must run first, with content whose parent element is a
 * View, or the pointer handling stays inert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using System.Windows.Input;
using Control = Infragistics.Prototypes.Model.Views.Control;

namespace Infragistics.Prototypes.Controls

{
    public class ViewContent : ItemsControl
    {
        /// <summary>
        /// Set by Configure; its OwnerView is what animation hosts attach to.
        /// </summary>
        private Content _content;
        /// <summary>
        /// Set by Configure; converts hit-tested visual elements to data objects and supplies
        /// IsDesignMode.
        /// </summary>
        private IRenderContext _renderContext;
        private IAnimationHost _animationHost;
        /// <summary>
        /// Controls under the pointer, topmost first, with groups excluded. It stays null until
        /// Configure sees a View parent, and every pointer handler returns early while it is null.
        /// </summary>
        private List<Control> _mouseOverStack;
        /// <summary>
        /// Scratch set for one UpdateMouseOverStack call: controls that entered a stack slot.
        /// </summary>
        private HashSet<Control> _mouseOverStackAddedControls;
        /// <summary>
        /// Controls and groups that got a mouse-over action and have not since got a mouse-out;
        /// adding to it is what stops the over action repeating while the pointer rests.
        /// </summary>
        private HashSet<Control> _mouseOverNotifiedControls;
        /// <summary>
        /// Scratch list for one update: controls that left a stack slot, possibly only to reappear
        /// at another index.
        /// </summary>
        private List<Control> _mouseOverStackRemovedControls;
        /// <summary>
        /// Registered outside elements, each mapped to the visual that is converted to a data
        /// object when the pointer is within the element's bounds.
        /// </summary>
        private Dictionary<FrameworkElement, UIElement> _outsideElements;
        /// <summary>
        /// Registered outside elements the pointer is currently inside; while this is non-empty,
        /// leaving this control keeps the hover state.
        /// </summary>
        private HashSet<FrameworkElement> _outsideElementlMouseOver;
        /// <summary>
        /// Click target chosen on left button-down; button-up fires actions only on it.
        /// </summary>
        private Control _lastClickControl;
        /// <summary>
        /// True when the left button-down had a click count above one.
        /// </summary>
        private Boolean _doubleClick;
        /// <summary>
        /// Right-click target chosen on right button-down.
        /// </summary>
        private Control _lastRightClickControl;

        /// <summary>
        /// Attached flag: elements with it set to true are skipped when hit-test results are mapped
        /// to data objects. For outside elements, the flag on the bound visual is the one checked.
        /// </summary>
        public static readonly DependencyProperty IgnoreProperty = DependencyProperty.RegisterAttached(
            "Ignore", 
            typeof(Boolean),
            typeof(ViewContent),
            new PropertyMetadata(false));

        /// <summary>
        /// Changing either size property lays out this control and its first ViewContentPanel
        /// again; the panel uses these sizes when it is measured with unbounded space.
        /// </summary>
        public static readonly DependencyProperty ContentWidthProperty = DependencyProperty.Register(
            "ContentWidth",
            typeof(int),
            typeof(ViewContent),
            new PropertyMetadata(0, OnContentSizeChanged));

        public int ContentWidth
        {
            get { return (int)GetValue(ContentWidthProperty); }
            set { SetValue(ContentWidthProperty, value); }
        }

        public static readonly DependencyProperty ContentHeightProperty = DependencyProperty.Register(
            "ContentHeight",
            typeof(int),
            typeof(ViewContent),
            new PropertyMetadata(0, OnContentSizeChanged));

        public int ContentHeight
        {
            get { return (int)GetValue(ContentHeightProperty); }
            set { SetValue(ContentHeightProperty, value); }
        }

        public Boolean IsDesignMode
        {
            // Reads the render context, so it is only valid after Configure.
            get { return _renderContext.IsDesignMode; }
        }

        /// <summary>
        /// The layout grid drawn over the content (the column lines the designer snaps to); null
        /// while the template holds none.
        /// </summary>
        public LayoutGrid LayoutGrid
        {
            // Each read walks the visual tree depth first from this control.
            get { return FindVisualChildByType<LayoutGrid>(this); }
        }

        public IAnimationHost AnimationHost
        {
            get { return _animationHost; }
            // Detaches any previous host, then attaches the new one to the content's owner view.
            // Configure must have run and value must not be null, as both are dereferenced.
            set
            {
                if (_animationHost != null)
                    _animationHost.Detach();

                _animationHost = value;
                _animationHost.Attach(_content.OwnerView);
            }
        }

        public static void SetIgnore(DependencyObject element, Boolean value)
        {
            element.SetValue(IgnoreProperty, value);
        }

        public static Boolean GetIgnore(DependencyObject element)
        {
            return (Boolean)element.GetValue(IgnoreProperty);
        }

        /// <summary>
        /// Lets an element outside this control's visual tree feed the same hover and click
        /// handling. Its button and move events go to this control's handlers, and its bounds are
        /// checked first during hit testing. Registering an element a second time returns early, so
        /// its handlers are never subscribed twice.
        /// </summary>
        public void RegisterOutsideElement(FrameworkElement element, UIElement boundVisual)
        {
            if (_outsideElements == null)
                _outsideElements = new Dictionary<FrameworkElement, UIElement>();
            else if (_outsideElements.ContainsKey(element))
                return;

            _outsideElements[element] = boundVisual;
            element.MouseLeftButtonDown += OnMouseLeftButtonDownHandler;
            element.MouseLeftButtonUp += OnMouseLeftButtonUpHandler;
            element.MouseRightButtonDown += OnMouseRightButtonDownHandler;
            element.MouseRightButtonUp += OnMouseRightButtonUpHandler;
            element.MouseEnter += OutideElementMouseEnter;
            element.MouseLeave += OutideElementMouseLeave;
            element.MouseMove += OutsideElementMouseMove;
        }

        /// <summary>
        /// Unsubscribes only if the element was registered, so unregistering twice or an unknown
        /// element does nothing.
        /// </summary>
        public void UnregisterOutsideElement(FrameworkElement element)
        {
            if (_outsideElements != null && _outsideElements.Remove(element))
            {
                element.MouseLeftButtonDown -= OnMouseLeftButtonDownHandler;
                element.MouseLeftButtonUp -= OnMouseLeftButtonUpHandler;
                element.MouseRightButtonDown -= OnMouseRightButtonDownHandler;
                element.MouseRightButtonUp -= OnMouseRightButtonUpHandler;
                element.MouseEnter -= OutideElementMouseEnter;
                element.MouseLeave -= OutideElementMouseLeave;
                element.MouseMove -= OutsideElementMouseMove;
            }
        }

        /// <summary>
        /// Invalidates this control and the first panel found depth first. The event args are not
        /// read, which lets UpdateSizeAndZoom pass a default value.
        /// </summary>
        private static void OnContentSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewContent = (ViewContent)d;
            viewContent.InvalidateMeasure();
            viewContent.InvalidateArrange();

            var panel = FindVisualChildByType<ViewContentPanel>(viewContent);
            if (panel != null)
            {
                panel.InvalidateMeasure();
                panel.InvalidateArrange();
            }
        }

        /// <summary>
        /// Depth-first, pre-order search that tests the start object itself before its children and
        /// returns the first match, or null.
        /// </summary>
        private static T FindVisualChildByType<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            if (dependencyObject == null)
                return null;

            var match = dependencyObject as T;
            if (match != null)
                return match;

            int childCount = VisualTreeHelper.GetChildrenCount(dependencyObject);
            for (int i = 0; i < childCount; i++)
            {
                var child = FindVisualChildByType<T>(VisualTreeHelper.GetChild(dependencyObject, i));
                if (child != null)
                    return child;
            }

            return null;
        }

        /// <summary>
        /// Binds the render context and content. The pointer-tracking collections are created only
        /// when the content's parent element is a View; otherwise every handler stays inert. An
        /// animation host is created and attached only if that View does not already have one.
        /// </summary>
        public void Configure(IRenderContext renderContext, Content content)
        {
            _renderContext = renderContext;
            _content = content;
            var view = _content.ParentElement as View;
            if (view != null)
            {
                if (!AnimationManager.HasAnimationHost(view))
                {
                    _animationHost = new AnimationHost();
                    _animationHost.Attach(_content.OwnerView);
                }

                _mouseOverStack = new List<Control>();
                _mouseOverStackAddedControls = new HashSet<Control>();
                _mouseOverStackRemovedControls = new List<Control>();
                _mouseOverNotifiedControls = new HashSet<Control>();
                _outsideElementlMouseOver = new HashSet<FrameworkElement>();

            }
        }

        public ViewContent()
        {
            DefaultStyleKey = typeof(ViewContent);
            Unloaded += OnUnloaded;

            // Button handlers are added with handledEventsToo set to true, so they run even when
            // an element inside the content has already marked the event handled.
            AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDownHandler), true);
            AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseLeftButtonUpHandler), true);
            AddHandler(MouseRightButtonDownEvent, new MouseButtonEventHandler(OnMouseRightButtonDownHandler), true);
            AddHandler(MouseRightButtonUpEvent, new MouseButtonEventHandler(OnMouseRightButtonUpHandler), true);

        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Refreshes the hover stack before the base class handles the move.
            HandleMouseMove(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Deferred to the dispatcher, so the check in HandleMouseLeave runs after the current
            // input event; by then a MouseEnter on a registered outside element may have been
            // recorded, which keeps the hover state.
            Deployment.Current.Dispatcher.BeginInvoke(new Action(HandleMouseLeave));
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Resolves the control through VirtualElement, then returns it if it handles any of the
        /// given events. Otherwise it returns the nearest ancestor group that handles any of them,
        /// or null. Example: a button inside group G inside group H, where only H handles
        /// ClickEvent, yields H.
        /// </summary>
        private Control GetHandlingControl(Control control, params DataEvent[] events)
        {
            control = VirtualElement.Get<Control>(control);
            if (control == null)
                return null;

            for (int i = 0; i < events.Length; i++)
            {
                var eventItem = events[i];
                if (eventItem.HasHandler(control))
                    return control;
            }

            IEnumerable<Group> parentGroups = GetParentGroups(control);
            foreach (var group in parentGroups)
            {
                for (int i = 0; i < events.Length; i++)
                {
                    var eventItem = events[i];
                    if (eventItem.HasHandler(group))
                        return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Lazily yields the Group ancestors along ParentControl, nearest first; non-group
        /// ancestors are walked through but not yielded.
        /// </summary>
        private IEnumerable<Group> GetParentGroups(Control control)
        {
            var parent = control.ParentControl;
            while (parent != null)
            {
                var group = parent as Group;
                if (group != null)
                {
                    yield return group;
                }
                parent = parent.ParentControl;
            }
        }

        /// <summary>
        /// Fires the right-click action only if the first in-view control of the stack resolves to
        /// the target chosen on right button-down. The stack is as the last move or button-down
        /// left it. On any other target, the pending target is dropped.
        /// </summary>
        private void OnMouseRightButtonUpHandler(object sender, MouseButtonEventArgs e)
        {
            if (_mouseOverStack == null)
                return;

            if (_lastRightClickControl == null)
                return;

            var inViewMouseOverStackControl = GetMouseOverStackControlInView();
            if (inViewMouseOverStackControl == null)
                return;

            var control = GetHandlingControl(inViewMouseOverStackControl, Control.RightClickEvent);
            if (control == _lastRightClickControl)
            {
                InvokeAction(_lastRightClickControl, Control.DoRightClickAction);
                return;
            }

            _lastRightClickControl = null;
        }

        /// <summary>
        /// Refreshes the stack, then remembers the RightClickEvent handler of the topmost control,
        /// or clears the pending target when there is none.
        /// </summary>
        private void OnMouseRightButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (_mouseOverStack == null)
                return;

            UpdateMouseOverStack(e);
            if (_mouseOverStack.Count > 0)
            {
                var control = _mouseOverStack[0];
                var target = GetHandlingControl(control, Control.RightClickEvent);
                if (target != null)
                {
                    _lastRightClickControl = target;
                    return;
                }
            }
            _lastRightClickControl = null;
        }

        private void OnMouseLeftButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (_mouseOverStack == null)
                return;

            UpdateMouseOverStack(e);
            if (_mouseOverStack.Count > 0)
            {
                var control = _mouseOverStack[0];
                // A target that handles either click or double-click is recorded, so a control
                // with only a double-click handler still reaches button-up.
                var target = GetHandlingControl(control, Control.ClickEvent, Control.DoubleClickEvent);
                if (target != null)
                {
                    _lastClickControl = target;
                    // A click count above one marks this press as the second of a double click.
                    _doubleClick = e.ClickCount > 1;
                    return;
                }
            }

            _lastClickControl = null;
            _doubleClick = false;
        }

        private void OnMouseLeftButtonUpHandler(object sender, MouseButtonEventArgs e)
        {
            if (_mouseOverStack == null)
                return;

            if (_lastClickControl == null)
                return;

            // The stack is not refreshed on button-up; it still holds what the last move or
            // button-down found.
            var inViewMouseOverStackControl = GetMouseOverStackControlInView();
            if (inViewMouseOverStackControl == null)
                return;

            var control = GetHandlingControl(inViewMouseOverStackControl, Control.ClickEvent, Control.DoubleClickEvent);
            // Same target as at button-down: the click action fires, and then the double-click
            // action too when the press was a double click.
            if (control == _lastClickControl)
            {
                InvokeAction(_lastClickControl, Control.DoClickAction);
                // OwnerView is read again after the click action has run, so the double-click
                // action runs only while the target still has an owner view.
                if (_doubleClick && _lastClickControl.OwnerView != null)
                    InvokeAction(_lastClickControl, Control.DoDoubleClickAction);
            }
            else
            {
                // The pointer was released over a different target, so nothing fires and the
                // pending click is dropped.
                _lastClickControl = null;
                _doubleClick = false;
            }
        }

        /// <summary>
        /// Returns the first stack entry, topmost first, that has an owner view, or null. Example:
        /// with stack [A, B] where only B has an OwnerView, B is returned.
        /// </summary>
        private Control GetMouseOverStackControlInView()
        {
            Control insideView = null;
            for (int i = 0; i < _mouseOverStack.Count; i++)
            {
                var candidate = _mouseOverStack[i];
                if (candidate.OwnerView != null)
                {
                    insideView = candidate;
                    break;
                }
            }

            return insideView;
        }

        /// <summary>
        /// Rebuilds the stack from a fresh hit test and fires the difference. Controls that left
        /// the stack get mouse-out, and so do their ancestor groups that are no longer under the
        /// pointer. After all outs, at most one mouse-over fires, for the handler of the topmost
        /// control.
        /// </summary>
        private void UpdateMouseOverStack(MouseEventArgs e)
        {
            _mouseOverStackAddedControls.Clear();
            _mouseOverStackRemovedControls.Clear();

            HashSet<Group> handlingGroupsBeforeMouseOver = null;
            HashSet<Group> newlyHandlingGroups = null;
            Control lastMouseOverControl = null;

            int overStackIndex = 0;
            // Outside elements are yielded ahead of the tree's hit results, so index 0 holds the
            // first control found.
            foreach (var obj in FindObjects(e))
            {
                var control = obj as Control;
                if (control != null)
                {
                    // Groups are not stored in the stack; they are reached through GetParentGroups
                    // of the stacked controls.
                    Group controlGroup = control as Group;
                    if (controlGroup != null)
                        continue;

                    // Only the first control can start a mouse-over. Its handler fires only when
                    // it newly joins the notified set, so resting on a control does not repeat the
                    // action.
                    if (overStackIndex == 0)
                    {
                        var mouseOverControl = GetHandlingControl(control, Control.MouseOverEvent);
                        if (overStackIndex == 0 && mouseOverControl != null && _mouseOverNotifiedControls.Add(mouseOverControl))
                            lastMouseOverControl = mouseOverControl;
                    }

                    // Compares slot by slot with the previous stack; a changed slot records the
                    // new control as added and the old one as removed.
                    if (overStackIndex < _mouseOverStack.Count)
                    {
                        if (_mouseOverStack[overStackIndex] != control)
                        {
                            _mouseOverStackAddedControls.Add(control);
                            _mouseOverStackRemovedControls.Add(_mouseOverStack[overStackIndex]);
                            _mouseOverStack[overStackIndex] = control;
                        }
                    }
                    else
                    {
                        _mouseOverStack.Add(control);
                        _mouseOverStackAddedControls.Add(control);
                    }

                    // Collects the groups still under the pointer. Walking up stops at the first
                    // group already collected, since its ancestors were collected along with it.
                    foreach (var group in GetParentGroups(control))
                    {
                        if (handlingGroupsBeforeMouseOver == null)
                            handlingGroupsBeforeMouseOver = new HashSet<Group>();

                        if (handlingGroupsBeforeMouseOver.Add(group))
                            continue;

                        break;
                    }

                    overStackIndex++;
                }

                // Objects that come after a modal overlay in the results are not considered, so
                // they get neither hover nor click.
                var modalOverlay = obj as Model.Views.Controls.ModalOverlay;
                if (modalOverlay != null)
                    break;
            }

            // Slots beyond the new count are cut off and recorded as removed.
            if (overStackIndex < _mouseOverStack.Count)
            {
                var firstIndex = overStackIndex;
                for (; overStackIndex < _mouseOverStack.Count; overStackIndex++)
                {
                    _mouseOverStackRemovedControls.Add(_mouseOverStack[overStackIndex]);
                }

                _mouseOverStack.RemoveRange(firstIndex, _mouseOverStack.Count - firstIndex);
            }

            // A control that was removed from one slot and added to another only moved within the
            // stack, so it gets no mouse-out. Example: with stack [A, B], now only B is hit. Slot
            // 0 becomes B (added B, removed A), and slot 1 is cut off (removed B). A gets
            // mouse-out and B is kept.
            for (int i = 0; i < _mouseOverStackRemovedControls.Count; i++)
            {
                var removedControl = _mouseOverStackRemovedControls[i];
                if (!_mouseOverStackAddedControls.Remove(removedControl))
                {
                    _mouseOverNotifiedControls.Remove(removedControl);
                    if (removedControl.OwnerView != null)
                        InvokeAction(removedControl, Control.DoMouseOutAction);

                    // Its ancestor groups get mouse-out unless they are still under the pointer.
                    // newlyHandlingGroups makes sure each group gets it at most once per update,
                    // even when several removed controls share it.
                    foreach (var group in GetParentGroups(removedControl))
                    {
                        if (handlingGroupsBeforeMouseOver != null && handlingGroupsBeforeMouseOver.Contains(group))
                            continue;

                        if (newlyHandlingGroups == null || newlyHandlingGroups.Add(group))
                        {
                            if (newlyHandlingGroups == null)
                            {
                                newlyHandlingGroups = new HashSet<Group> { group };
                            }

                            _mouseOverNotifiedControls.Remove(group);
                            if (group.OwnerView != null)
                                InvokeAction(group, Control.DoMouseOutAction);
                        }
                    }
                }
            }

            // The mouse-over fires last, after all mouse-out actions.
            if (lastMouseOverControl != null)
                InvokeAction(lastMouseOverControl, Control.DoMouseOverAction);
        }

        /// <summary>
        /// Fires mouse-out for every stacked control, whether or not it has an owner view, and for
        /// every group still in the notified set, then forgets all hover state.
        /// </summary>
        private void ClearMouseOverStack()
        {
            for (int i = 0; i < _mouseOverStack.Count; i++)
            {
                var control = _mouseOverStack[i];
                InvokeAction(control, Control.DoMouseOutAction);
            }

            foreach (var group in _mouseOverNotifiedControls.OfType<Group>().ToList())
                InvokeAction(group, Control.DoMouseOutAction);

            _mouseOverStack.Clear();
            _mouseOverNotifiedControls.Clear();
        }

        /// <summary>
        /// Ends any hover with mouse-out actions, detaches the animation host and drops pending
        /// click targets.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (_mouseOverStack != null)
                ClearMouseOverStack();

            if (_animationHost != null)
                _animationHost.Detach();

            _lastClickControl = null;
            _lastRightClickControl = null;
        }

        private void InvokeAction(DataObject target, DataAction action)
        {
            action.Invoke(target);
        }

        /// <summary>
        /// Hover is kept while the pointer is inside a registered outside element.
        /// </summary>
        private void HandleMouseLeave()
        {
            if (_mouseOverStack != null && _outsideElementlMouseOver.Count == 0)
                ClearMouseOverStack();
        }

        private void HandleMouseMove(MouseEventArgs e)
        {
            if (_mouseOverStack == null)
                return;

            UpdateMouseOverStack(e);
        }

        /// <summary>
        /// Moves over an outside element refresh the stack just as moves over this control do.
        /// </summary>
        private void OutsideElementMouseMove(object sender, MouseEventArgs e)
        {
            HandleMouseMove(e);
        }

        private void OutideElementMouseLeave(object sender, MouseEventArgs e)
        {
            // The element leaves the inside set before the leave check, so hover clears once no
            // registered outside element holds the pointer; the next move rebuilds it.
            if (_outsideElementlMouseOver != null)
                _outsideElementlMouseOver.Remove((FrameworkElement)sender);
            HandleMouseLeave();
        }

        private void OutideElementMouseEnter(object sender, MouseEventArgs e)
        {
            if (_outsideElementlMouseOver != null)
                _outsideElementlMouseOver.Add((FrameworkElement)sender);
        }

        /// <summary>
        /// Yields the data objects under the pointer. Registered outside elements whose bounds
        /// contain the pointer come first, converted from their bound visuals. Then come the
        /// hit-test results of this control's subtree. Ignored elements, and elements that map to
        /// no data object, are skipped.
        /// </summary>
        private IEnumerable<DataObject> FindObjects(MouseEventArgs mouseEventArgs)
        {
            if (_outsideElements != null)
            {
                foreach (var popup in _outsideElements.Keys)
                {
                    var popupBounds = popup.GetBounds(this);
                    var mousePosInPopup = mouseEventArgs.GetPosition(this);
                    if (popupBounds.Contains(mousePosInPopup))
                    {
                        var element = _outsideElements[popup];
                        if (!GetIgnore(element))
                        {
                            var item = _renderContext.ToDataObject(element, false);
                            if (item != null)
                                yield return item;
                        }
                    }
                }
            }

            // Hit testing takes host coordinates, so the position is taken relative to the root
            // visual.
            var mousePos = mouseEventArgs.GetPosition(Application.Current.RootVisual);
            foreach (var element in VisualTreeHelper.FindElementsInHostCoordinates(mousePos, this))
            {
                if (!GetIgnore(element))
                {
                    var item = _renderContext.ToDataObject(element, false);
                    if (item != null)
                        yield return item;
                }
            }
        }

        /// <summary>
        /// Called by the designer when its viewport zoom changes: lays the content (and its panel)
        /// out again, as a content size change does.
        /// </summary>
        public void UpdateSizeAndZoom(double zoom)
        {
            OnContentSizeChanged(this, default(DependencyPropertyChangedEventArgs));
        }
    }

}
