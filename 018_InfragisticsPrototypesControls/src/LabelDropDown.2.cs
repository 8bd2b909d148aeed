/*
 * Shows a text label that gains a hover popup under the mouse and opens a popup of items when its
 * template's toggle is checked. OnApplyTemplate looks up the template parts and wires them to
 * handlers; the toggle's Checked and Unchecked events call OpenDropDown and CloseDropDown. While
 * the popup is open, a hidden text box holds focus and a left-button handler sits on the topmost
 * visual ancestor, so losing focus or clicking outside the hover and command areas closes it. A
 * static field records the instance whose drop-down is open, and that suppresses hover on the
 * other instances. ChangeVisualState maps the hover flag, the popup state and that field onto the
 * hover popup and the MouseOver or Normal visual state.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Input;

namespace Infragistics.Prototypes.Controls
{
    public class LabelDropDown : ItemsControl
    {
        #region Dependency Properties

        /// <summary>
        /// A change to any of the three text properties is copied to the template's TextBlock once
        /// it exists; see OnPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(
            "TextAlignment", typeof(TextAlignment), typeof(LabelDropDown), new PropertyMetadata(OnPropertyChanged));

        public static readonly DependencyProperty TextDecorationsProperty = DependencyProperty.Register(
            "TextDecorations", typeof(TextDecorationCollection), typeof(LabelDropDown), new PropertyMetadata(OnPropertyChanged));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(LabelDropDown), new PropertyMetadata(OnPropertyChanged));

        #endregion

        #region Fields

        /// <summary>
        /// Shared by every LabelDropDown: OpenDropDown sets it and CloseDropDown clears it, so it
        /// is null while no drop-down is open.
        /// </summary>
        private static LabelDropDown _DropDownOpened;
        private TextBlock _textBlock;
        private ToggleButton _dropDownToggle;
        private Popup _hoverPopup;
        private Grid _hoverRoot;
        private TextBlock _hoverEmptyBlock;
        private Popup _commandsPopup;
        private Grid _commandsRoot;
        /// <summary>
        /// Holds focus while the commands popup is open, so its LostFocus event is the signal to
        /// close.
        /// </summary>
        private TextBox _invisibleTextBox;
        /// <summary>
        /// True while the pointer is over the label or the hover popup; ChangeVisualState reads it.
        /// </summary>
        private bool _isMouseOver;
        /// <summary>
        /// Topmost visual ancestor that carries the outside-click handler while the popup is open,
        /// and null otherwise; CaptureMouseDown checks it so the handler is not added twice.
        /// </summary>
        private UIElement _captureMouseDownRoot;
        /// <summary>
        /// Kept so that the same delegate instance given to AddHandler can be given to
        /// RemoveHandler.
        /// </summary>
        private Delegate _captureMouseDownRootHandler;

        #endregion

        #region CTor

        public LabelDropDown()
        {
            DefaultStyleKey = typeof(LabelDropDown);
        }

        #endregion

        #region Properties

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        #endregion

        #region Methods

        public override void OnApplyTemplate()
        {
            // When a part is absent, its field stays null and its wiring is skipped. The TextBlock
            // is filled at once because property values may have been set before the template was
            // applied.
            _textBlock = (TextBlock)GetTemplateChild("TextBlock");
            if (_textBlock != null)
            {
                UpdateTextBlock();
            }

            _dropDownToggle = (ToggleButton)GetTemplateChild("DropDownToggle");
            if (_dropDownToggle != null)
            {
                // Kept out of the tab order; the toggle's checked state is what opens and closes
                // the drop-down.
                _dropDownToggle.IsTabStop = false;
                _dropDownToggle.Checked += OnDropDownOpen;
                _dropDownToggle.Unchecked += OnDropDownClose;
            }

            _hoverPopup = (Popup)GetTemplateChild("HoverPopup");
            if (_hoverPopup != null)
            {
                // The hover popup's root also sets and clears the hover flag, so moving from the
                // label onto the popup keeps MouseOver.
                _hoverEmptyBlock = (TextBlock)GetTemplateChild("HoverEmptyBlock");
                _hoverRoot = (Grid)GetTemplateChild("HoverRoot");
                _hoverRoot.MouseEnter += OnHoverMouseEnter;
                _hoverRoot.MouseMove += OnHoverMouseMove;
                _hoverRoot.MouseLeave += OnHoverMouseLeave;
            }

            _commandsPopup = (Popup)GetTemplateChild("CommandsPopup");
            if (_commandsPopup != null)
            {
                _commandsRoot = (Grid)GetTemplateChild("CommandsRoot");
                _invisibleTextBox = (TextBox)GetTemplateChild("InvisibleTextBox");
                _invisibleTextBox.LostFocus += OnPopupLostFocus;
            }

            base.OnApplyTemplate();
        }

        /// <summary>
        /// The popup is positioned before it opens. Focus then moves to the hidden text box so that
        /// a later loss of focus closes it. After that the outside-click handler is attached and
        /// this instance is recorded as the open one.
        /// </summary>
        internal void OpenDropDown()
        {
            ArrangePopup();

            _commandsPopup.IsOpen = true;
            _invisibleTextBox.Focus();
            CaptureMouseDown();

            _DropDownOpened = this;
        }

        /// <summary>
        /// Setting IsChecked to false raises Unchecked when the toggle was checked, and that
        /// re-enters CloseDropDown. The nested call removes the outside-click handler, and the
        /// outer call then finds the root already null.
        /// </summary>
        internal void CloseDropDown()
        {
            _commandsPopup.IsOpen = false;
            _dropDownToggle.IsChecked = false;

            if (_captureMouseDownRoot != null)
            {
                _captureMouseDownRoot.RemoveHandler(MouseLeftButtonDownEvent, _captureMouseDownRootHandler);
                _captureMouseDownRoot = null;
            }

            // Runs after the popup has shut, so the hover popup and the visual state fall back to
            // Normal unless the pointer is still over the label.
            ChangeVisualState();
            _DropDownOpened = null;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new LabelDropDownItem();
        }

        /// <summary>
        /// An item that is already a LabelDropDownItem is used as its own container; any other item
        /// is wrapped in a new LabelDropDownItem.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is LabelDropDownItem;
        }

        /// <summary>
        /// Hover shows only when no LabelDropDown has its drop-down open and hover is not already
        /// on.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            if (!_isMouseOver && _DropDownOpened == null)
            {
                ShowHover();
            }
        }

        /// <summary>
        /// The same check runs on move, so hover appears if another instance's drop-down closes
        /// while the pointer stays here.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!_isMouseOver && _DropDownOpened == null)
            {
                ShowHover();
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            // Leaving the label clears hover. ChangeVisualState still keeps the hover popup open
            // while this instance's commands popup is open.
            _isMouseOver = false;
            ChangeVisualState();
        }

        /// <summary>
        /// Shared change callback for the three text properties. Before OnApplyTemplate there is no
        /// TextBlock, and OnApplyTemplate copies the values later.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var that = (LabelDropDown)d;

            if (that._textBlock != null)
            {
                that.UpdateTextBlock();
            }
        }

        private void ShowHover()
        {
            // Sizes the hover popup's empty block to the label's rendered text, so the placeholder
            // matches the label.
            _hoverEmptyBlock.Width = _textBlock.ActualWidth;
            _hoverEmptyBlock.Height = _textBlock.ActualHeight;
            _isMouseOver = true;
            ChangeVisualState();
        }

        /// <summary>
        /// Uses the same guard as the label itself: it has no effect while any drop-down is open or
        /// while hover is already on.
        /// </summary>
        private void OnHoverMouseEnter(object sender, MouseEventArgs e)
        {
            if (_DropDownOpened == null && !_isMouseOver)
            {
                _isMouseOver = true;
                ChangeVisualState();
            }
        }

        private void OnHoverMouseMove(object sender, MouseEventArgs e)
        {
            if (_DropDownOpened == null && !_isMouseOver)
            {
                _isMouseOver = true;
                ChangeVisualState();
            }
        }

        private void OnHoverMouseLeave(object sender, MouseEventArgs e)
        {
            if (_isMouseOver)
            {
                _isMouseOver = false;
                ChangeVisualState();
            }
        }

        /// <summary>
        /// The hidden text box loses focus when focus moves elsewhere, and that closes the
        /// drop-down.
        /// </summary>
        private void OnPopupLostFocus(object sender, RoutedEventArgs e)
        {
            CloseDropDown();
        }

        private void OnDropDownOpen(object sender, RoutedEventArgs e)
        {
            OpenDropDown();
        }

        private void OnDropDownClose(object sender, RoutedEventArgs e)
        {
            CloseDropDown();
        }

        private void UpdateTextBlock()
        {
            _textBlock.Text = Text;
            _textBlock.TextAlignment = TextAlignment;
            _textBlock.TextDecorations = TextDecorations;
        }

        /// <summary>
        /// Places the commands popup directly under the label, offset by ActualHeight, and makes it
        /// at least as wide as the hover area plus its own left margin. For example, a hover root
        /// 120 wide with a left margin of 8 gives a MinWidth of 128.
        /// </summary>
        private void ArrangePopup()
        {
            _commandsPopup.HorizontalOffset = 0;
            _commandsPopup.VerticalOffset = ActualHeight;
            _commandsRoot.MinWidth = _hoverRoot.ActualWidth + _commandsRoot.Margin.Left;
        }

        /// <summary>
        /// Walks up VisualTreeHelper.GetParent until no UIElement parent remains. It then attaches
        /// a left-button handler there with handledEventsToo set to true, so clicks are seen even
        /// when a control marks them handled.
        /// </summary>
        private void CaptureMouseDown()
        {
            if (_captureMouseDownRoot == null)
            {
                // find ultimate ancestor:
                UIElement ancestor = this;
                while (true)
                {
                    UIElement parent = VisualTreeHelper.GetParent(ancestor) as UIElement;
                    if (parent == null)
                    {
                        break;
                    }
                    ancestor = parent;
                }

                if (_captureMouseDownRootHandler == null)
                {
                    _captureMouseDownRootHandler = new MouseButtonEventHandler(OnCaptureMouseDownRootMouseDown);
                }

                _captureMouseDownRoot = ancestor;
                _captureMouseDownRoot.AddHandler(MouseLeftButtonDownEvent, _captureMouseDownRootHandler, true);
            }
        }

        /// <summary>
        /// Hit-tests the click point against the captured root. A hit on the hover root or the
        /// commands root counts as inside and leaves the drop-down open; anything else closes it.
        /// </summary>
        private void OnCaptureMouseDownRootMouseDown(object sender, MouseButtonEventArgs e)
        {
            var inside = false;
            foreach (UIElement element in VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(null), _captureMouseDownRoot))
            {
                if (element == _hoverRoot || element == _commandsRoot)
                {
                    inside = true;
                    break;
                }
            }

            if (!inside)
            {
                CloseDropDown();
            }
        }

        /// <summary>
        /// Example: the pointer is over label B while label A's drop-down is open. B's hover flag
        /// may be true, but the static field holds A, so B stays Normal with its hover popup shut.
        /// </summary>
        private void ChangeVisualState(bool useTransitions = true)
        {
            if ((_isMouseOver || _commandsPopup.IsOpen) && (_DropDownOpened == null || _DropDownOpened == this))
            {
                _hoverPopup.IsOpen = true;
                GoToState(useTransitions, "MouseOver");
            }
            else
            {
                _hoverPopup.IsOpen = false;
                GoToState(useTransitions, "Normal");
            }
        }

        private void GoToState(bool useTransitions, string stateName)
        {
            VisualStateManager.GoToState(this, stateName, useTransitions);
        }

        #endregion
    }
}
