namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using Infragistics.Prototypes.Controls;

    /// <summary>
    /// Implementation of Dismissible content that has a <see cref="ToggleButton"/> associated with it.
    /// </summary>
    public class DismissibleTogglePanel : DismissibleContent
    {
        /// <summary>
        /// A property that can be set on the DismissibleToggle panel to indicate which ToggleButton will open and close it.
        /// </summary>
        public static readonly DependencyProperty ToggleProperty = DependencyProperty.Register("Toggle", typeof(ToggleButton), typeof(DismissibleTogglePanel), new PropertyMetadata(null));

        /// <summary>
        /// A property that can be set on the DismissibleToggle panel to indicate which Popup contains it.
        /// </summary>
        public static readonly DependencyProperty PopupProperty = DependencyProperty.Register("Popup", typeof(Popup), typeof(DismissibleTogglePanel), new PropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="DismissibleTogglePanel"/> class.
        /// </summary>
        public DismissibleTogglePanel()
        {
            // Subscribed for the panel's lifetime; the handler closes the popup on any dismiss
            // except a click on the toggle.
            this.Dismiss += this.DismissibleTogglePanelDismiss;
        }

        /// <summary>
        /// Gets or sets the popup.
        /// </summary>
        /// <value>
        /// The popup.
        /// </value>
        public Popup Popup
        {
            get { return (Popup)this.GetValue(PopupProperty); }
            set { this.SetValue(PopupProperty, value); }
        }

        /// <summary>
        /// Gets or sets the toggle.
        /// </summary>
        /// <value>
        /// The toggle.
        /// </value>
        public ToggleButton Toggle
        {
            get { return (ToggleButton)this.GetValue(ToggleProperty); }
            set { this.SetValue(ToggleProperty, value); }
        }

        /// <summary>
        /// A handler for the Dismiss event from the DismissibleContent.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event parameters.</param>
        private void DismissibleTogglePanelDismiss(object sender, DismissEventArgs e)
        {
            // A mouse dismiss inside the toggle is left alone: the toggle's own click closes the
            // popup, and closing it here too would let that click reopen it.
            if (e.DismissAction == DismissAction.MouseButton &&
                this.MouseInsideElement((MouseButtonEventArgs)e.InnerEventArgs, this.Toggle))
            {
                // If we dismissed on mouseup and NOT click (meaning we clicked outside the panel but INSIDE the toggle button),
                // assume the normal interaction with the toggle button will cause the panel to close instead.
                return;
            }

            // Popup must be set; a null Popup throws here on any other dismiss.
            this.Popup.IsOpen = false;
        }

        /// <summary>
        /// Determines whether the mouse events specified on the element were inside of the bounds of the element.
        /// </summary>
        /// <param name="args">MouseButtonEventArgs from the mouse click.</param>
        /// <param name="element">Element to check within.</param>
        /// <returns>True if the mouse click was inside of the element, otherwise false.</returns>
        private bool MouseInsideElement(MouseButtonEventArgs args, FrameworkElement element)
        {
            // The position is relative to the element, so (0,0) is its top left corner.
            Point relative = args.GetPosition(element);

            // Strict comparisons treat a click exactly on an edge as outside; for a 20 by 10
            // toggle, (20, 5) is outside.
            return
                relative.X > 0 &&
                relative.Y > 0 &&
                relative.X < element.ActualWidth &&
                relative.Y < element.ActualHeight;
        }
    }
}
