using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Controls.Menus;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents a custom control that combines a ToggleButton and a ComboBox.
    /// </summary>
    public class ToggleComboBox : ComboBox
    {
        #region Members
        /// <summary>
        /// Identifies the IsChecked dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(ToggleComboBox), new PropertyMetadata(false));
        /// <summary>
        /// Identifies the SecondaryContextMenu dependency property.
        /// </summary>
        public static readonly DependencyProperty SecondaryContextMenuProperty =
            DependencyProperty.Register("SecondaryContextMenu", typeof(ContextMenuManager), typeof(ToggleComboBox), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the PrimaryContextMenu dependency property.
        /// </summary>
        public static readonly DependencyProperty PrimaryContextMenuProperty =
            DependencyProperty.Register("PrimaryContextMenu", typeof(ContextMenuManager), typeof(ToggleComboBox), new PropertyMetadata(null));
        #endregion //Members

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ToggleComboBox class.
        /// </summary>
        public ToggleComboBox()
            : base()
        {
            // The control looks itself up by this type, so its template comes from the style keyed
            // to ToggleComboBox.
            this.DefaultStyleKey = typeof(ToggleComboBox);
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Gets or sets the secondary context menu for this element.
        /// </summary>
        public ContextMenuManager SecondaryContextMenu
        {
            get { return (ContextMenuManager)GetValue(SecondaryContextMenuProperty); }
            set { SetValue(SecondaryContextMenuProperty, value); }
        }
        /// <summary>
        /// Gets or sets the primary context menu for this element.
        /// </summary>
        public ContextMenuManager PrimaryContextMenu
        {
            get { return (ContextMenuManager)GetValue(PrimaryContextMenuProperty); }
            set { SetValue(PrimaryContextMenuProperty, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the underlying ToggleButton is checked.
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        #endregion Properties

        #region Methods
        #region Public
        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            // The template parts are found by name. A part that is missing or of another type is
            // skipped, and its behavior is not wired.
            ToggleButton toggleButton = this.GetTemplateChild("ToggleButton") as ToggleButton;
            if (toggleButton != null)
            {
                toggleButton.Checked += OnChecked;
                toggleButton.Unchecked += OnUnchecked;
            }

            Button commandButton1 = this.GetTemplateChild("CommandButton1") as Button;
            if (commandButton1 != null)
                commandButton1.Click += OnCommandButtonClick;

            Button commandButton2 = this.GetTemplateChild("CommandButton2") as Button;
            if (commandButton2 != null)
                commandButton2.Click += OnCommandButtonClick;

            // The base template is applied only after the named parts have been hooked.
            base.OnApplyTemplate();
        }
        #endregion Public

        #region Protected
        /// <summary>
        /// This re-raises the inner ToggleButton's Checked event with this control as the sender.
        /// </summary>
        protected virtual void OnChecked(object sender, RoutedEventArgs e)
        {
            // Forward the event.
            if (Checked != null)
                Checked(this, e);
        }
        /// <summary>
        /// This re-raises the inner ToggleButton's Unchecked event with this control as the sender.
        /// </summary>
        protected virtual void OnUnchecked(object sender, RoutedEventArgs e)
        {
            // Forward the event.
            if (Unchecked != null)
                Unchecked(this, e);
        }
        /// <inheritdoc />
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only Escape is handled. Because base is not called, no other key reaches the
            // ComboBox's own key-down handling.
            if (e.Key == Key.Escape)
            {
                base.IsDropDownOpen = false;
            }
        }
        /// <inheritdoc />
        protected override void OnKeyUp(KeyEventArgs e)
        {
        }
        #endregion Protected

        #region Event Handlers
        private void OnCommandButtonClick(object sender, RoutedEventArgs e)
        {
            // Clicking either command button closes the drop-down.
            base.IsDropDownOpen = false;
        }
        #endregion Event Handlers
        #endregion Methods

        #region Events
        public event EventHandler<RoutedEventArgs> Checked;
        public event EventHandler<RoutedEventArgs> Unchecked;
        #endregion Events
    }
}
