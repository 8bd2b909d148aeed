namespace Infragistics.Prototypes.Controls
{
    #region Using directives

    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    #endregion

    /// <summary>
    /// Provides a panel that shows an open popup when a given <see cref="ToggleButton"/> instance appears in checked state (<see cref="ToggleButton.IsChecked"/> is set to true).
    /// </summary>
    public class DismissibleTogglePanel : DismissibleContent
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Toggle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToggleProperty = DependencyProperty.Register("Toggle", typeof(ToggleButton), typeof(DismissibleTogglePanel), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="Popup"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupProperty = DependencyProperty.Register("Popup", typeof(Popup), typeof(DismissibleTogglePanel), new PropertyMetadata(null));


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DismissibleTogglePanel"/> class. 
        /// </summary>
        public DismissibleTogglePanel()
        {
            // The panel listens to its own Dismiss event, so every dismiss that is not filtered
            // below closes the popup.
            Dismiss += DismissibleTogglePanelDismiss;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="Popup">Popup</see> associated with this instance.
        /// </summary>
        public Popup Popup
        {
            get
            {
                return (Popup)GetValue(PopupProperty);
            }

            set
            {
                SetValue(PopupProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ToggleButton">ToggleButton</see> associated with this instance.
        /// </summary>
        public ToggleButton Toggle
        {
            get
            {
                return (ToggleButton)GetValue(ToggleProperty);
            }

            set
            {
                SetValue(ToggleProperty, value);
            }
        }

        #endregion

        #region Event Handlers

        private void DismissibleTogglePanelDismiss(object sender, DismissEventArgs e)
        {
            // This cast relies on left-click dismisses always carrying MouseButtonEventArgs. A
            // press on Toggle is left to the button itself, so closing here cannot combine with
            // the button's own toggling on the same click.
            if (e.DismissAction == DismissAction.LeftButtonClick && MouseInsideElement((MouseButtonEventArgs)e.InnerEventArgs, Toggle))
            {
                // mouse left click on the toggle button shall be ignored: ToggleButtonLeftMouseClick already handles it
                return;
            }

            // Popup must be set before any dismiss occurs. The dismiss args are never marked
            // handled, so an Escape keeps routing after the popup closes.
            Popup.IsOpen = false;
        }

        #endregion


        private bool MouseInsideElement(MouseButtonEventArgs args, FrameworkElement element)
        {
            var p = args.GetPosition(element);
            // As in HitsExcludedControl, the comparisons are strict, so points exactly on the
            // element's edges count as outside.
            return p.X > 0 && p.Y > 0 && p.X < element.ActualWidth && p.Y < element.ActualHeight;
        }
    }
}
