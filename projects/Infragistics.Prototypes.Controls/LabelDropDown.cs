using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents a <see cref="TextBlock"/> control with an attached menu that can be opened with a mouse click.
    /// </summary>
    public class LabelDropDown : ItemsControl
    {
        /// <summary>
        /// Static, so across every instance at most one menu counts as open; while it is set, other
        /// instances skip their hover state.
        /// </summary>
        private static LabelDropDown _DropDownOpened;

        private TextBlock _textBlock;
        private ToggleButton _dropDownToggle;

        private Popup _hoverPopup;
        private Grid _hoverRoot;
        private TextBlock _hoverEmptyBlock;

        private Popup _commandsPopup;
        private Grid _commandsRoot;
        private TextBox _invisibleTextBox;

        private bool _isMouseOver;
        /// <summary>
        /// Root element where the left-button handler was added while the menu is open; null when
        /// no handler is attached.
        /// </summary>
        private UIElement _captureMouseDownRoot;
        /// <summary>
        /// Cached so RemoveHandler receives the same delegate instance that AddHandler registered.
        /// </summary>
        private Delegate _captureMouseDownRootHandler;

        /// <summary>
        /// Initializes a new <see cref="LabelDropDown"/> instance.
        /// </summary>
        public LabelDropDown()
        {
            DefaultStyleKey = typeof(LabelDropDown);
        }

        /// <summary>
        /// Gets or sets the text content of the <see cref="LabelDropDown"/> control.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates how text that does not completely fill the output area is horizontally aligned.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a collection of <see cref="System.Windows.TextDecoration"/> objects that contain visual effects to apply to the text of a <see cref="LabelDropDown"/>.
        /// </summary>
        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        /// <summary>
        /// Performs additional custom processing when a new <see cref="System.Windows.ControlTemplate"/> is applied to the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The text block only exists once the template is applied, so values set earlier are
            // copied here.
            _textBlock = (TextBlock)GetTemplateChild("TextBlock");
            if (_textBlock != null)
            {
                UpdateTextBlock();
            }

            // Get the ToggleButton that opens the drop-down 
            _dropDownToggle = (ToggleButton)GetTemplateChild("DropDownToggle");
            if (_dropDownToggle != null)
            {
                _dropDownToggle.IsTabStop = false;

                _dropDownToggle.Checked += OnDropDownOpen;
                _dropDownToggle.Unchecked += OnDropDownClose;
            }

            _hoverPopup = (Popup)GetTemplateChild("HoverPopup");
            if (_hoverPopup != null)
            {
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

        internal void OpenDropDown()
        {
            // Position the Popup
            ArrangePopup();

            // Open the popup
            _commandsPopup.IsOpen = true;
            // Focusing the hidden text box means its LostFocus, and so CloseDropDown, fires when
            // focus moves anywhere else.
            _invisibleTextBox.Focus();

            // Clicks outside the control do not move focus in every case, so a root-level mouse
            // handler closes the menu as well.
            CaptureMouseDown();

            // While this is set, other instances ignore hover and hide their hover popup on their
            // next state change.
            _DropDownOpened = this;
        }

        internal void CloseDropDown()
        {
            // Close the Popup
            _commandsPopup.IsOpen = false;
            // If the toggle was checked, this raises Unchecked, which calls CloseDropDown again;
            // the nested call finishes the teardown and the null check below then does nothing.
            _dropDownToggle.IsChecked = false;

            if (_captureMouseDownRoot != null)
            {
                _captureMouseDownRoot.RemoveHandler(UIElement.MouseLeftButtonDownEvent, _captureMouseDownRootHandler);
                _captureMouseDownRoot = null;
            }

            // Runs while _DropDownOpened still refers to this instance, so the hover popup stays
            // open if the pointer is still over the label.
            ChangeVisualState();
            _DropDownOpened = null;
        }

        /// <summary>
        /// Creates the element that is used to display a given item.
        /// </summary>
        /// <returns>A new instance of the <see cref="LabelDropDownItem"/> class.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new LabelDropDownItem();
        }

        /// <summary>
        /// Determines whether the specified item is (or is eligible to be) its own item container.
        /// </summary>
        /// <param name="item">The element to check.</param>
        /// <returns><c>true</c> if item is of type <see cref="LabelDropDownItem"/>; <c>false</c> otherwise.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is LabelDropDownItem;
        }

        /// <summary>
        /// Called before the <see cref="E:MouseEnter"/> event occurs.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // No hover is shown while any instance's menu is open, including this one's.
            if (_isMouseOver == false && _DropDownOpened == null)
            {
                ShowHover();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:MouseMove"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_isMouseOver == false && _DropDownOpened == null)
            {
                ShowHover();
            }
        }

        /// <summary>
        /// Called before the <see cref="E:MouseLeave"/> event occurs.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            // Always clears the hover flag; the hover popup's own MouseEnter sets it again when
            // the pointer moves into the popup.
            _isMouseOver = false;

            ChangeVisualState();
        }

        /// <summary>
        /// Shared by Text, TextAlignment and TextDecorations; before the template is applied there
        /// is no text block to update.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LabelDropDown dlg = (LabelDropDown)d;
            if (dlg._textBlock != null)
            {
                dlg.UpdateTextBlock();
            }
        }

        private void ShowHover()
        {
            // Sizes the hover placeholder to the rendered text so the hover area matches the
            // label.
            _hoverEmptyBlock.Width = _textBlock.ActualWidth;
            _hoverEmptyBlock.Height = _textBlock.ActualHeight;

            _isMouseOver = true;
            ChangeVisualState();
        }

        private void OnHoverMouseEnter(object sender, MouseEventArgs e)
        {
            if (_DropDownOpened == null && _isMouseOver == false)
            {
                _isMouseOver = true;
                ChangeVisualState();
            }
        }

        private void OnHoverMouseMove(object sender, MouseEventArgs e)
        {
            if (_DropDownOpened == null && _isMouseOver == false)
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
        
        private void ArrangePopup()
        {
            _commandsPopup.HorizontalOffset = 0;
            // Offsets the menu by the control's height so it opens directly below it.
            _commandsPopup.VerticalOffset = ActualHeight;
            // Keeps the menu at least as wide as the hover area plus its left margin, e.g. 120 + 4
            // gives a MinWidth of 124.
            _commandsRoot.MinWidth = _hoverRoot.ActualWidth + _commandsRoot.Margin.Left;
        }

        private void CaptureMouseDown()
        {
            // Guards against adding a second handler if the menu is opened again before it is
            // closed.
            if (_captureMouseDownRoot == null)
            {
                UIElement root = this;

                // Walks up to the topmost visual ancestor so clicks anywhere in the visual tree
                // reach the handler.
                while (true)
                {
                    UIElement nextParent = VisualTreeHelper.GetParent(root) as UIElement;
                    if (nextParent == null)
                        break;
                    root = nextParent;
                }

                if (_captureMouseDownRootHandler == null)
                {
                    _captureMouseDownRootHandler = new MouseButtonEventHandler(OnCaptureMouseDownRootMouseDown);
                }

                _captureMouseDownRoot = root;
                // handledEventsToo is true so the handler also runs for clicks that other controls
                // have already marked handled.
                _captureMouseDownRoot.AddHandler(UIElement.MouseLeftButtonDownEvent, _captureMouseDownRootHandler, true);
            }
        }

        private void OnCaptureMouseDownRootMouseDown(object sender, MouseButtonEventArgs e)
        {
            bool mouseInsideLabelDropDown = false;

            // FindElementsInHostCoordinates takes root-visual coordinates (GetPosition(null) is relative to the popup
            // pressed in); a hit on the hover or commands root counts as a click inside the control.
            foreach (UIElement element in VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition(Application.Current.RootVisual), _captureMouseDownRoot))
            {
                if (element == _hoverRoot || element == _commandsRoot)
                {
                    mouseInsideLabelDropDown = true;
                    break;
                }
            }

            if (mouseInsideLabelDropDown == false)
            {
                CloseDropDown();
            }
        }

        private void ChangeVisualState(bool useTransitions = true)
        {
            // The hover visual shows while the pointer is over the control or its menu is open,
            // but only if no other instance has a menu open.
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

        /// <summary>
        /// Identifies the <c>TextAlignment</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(LabelDropDown), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Identifies the <c>TextDecorations</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(LabelDropDown), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Identifies the <c>Text</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(LabelDropDown), new PropertyMetadata(OnPropertyChanged));
    }
}
