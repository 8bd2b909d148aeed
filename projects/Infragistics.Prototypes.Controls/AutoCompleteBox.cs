namespace Infragistics.Prototypes.Controls
{
    #region Using directives

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    #endregion

    /// <summary>
    /// Provides a text box control.
    /// </summary>
    public class AutoCompleteBox : global::System.Windows.Controls.AutoCompleteBox
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the LastConfirmedText dependency property.
        /// </summary>
        public static readonly DependencyProperty LastConfirmedTextProperty = DependencyProperty.Register("LastConfirmedText", typeof(string), typeof(AutoCompleteBox), new PropertyMetadata(string.Empty));

        #endregion

        #region Fields

        // The ListBox element
        private ListBox _list;
        // The MosueLeftButtonDown event handler
        private MouseButtonEventHandler _handler;
        #endregion

        #region Events

        /// <summary>
        /// Occurs when Text has been confirmed.
        /// </summary>
        public event EventHandler TextConfirmed;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteBox"/> class. 
        /// </summary>
        public AutoCompleteBox()
        {
            DefaultStyleKey = typeof(AutoCompleteBox);
            // The handler is kept in a field so the same delegate instance can later be passed to
            // RemoveHandler when the template is applied again.
            _handler = new MouseButtonEventHandler(this.ListMouseLeftButtonDown);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the LastConfirmedText property.
        /// </summary>
        public string LastConfirmedText
        {
            get
            {
                return (string)this.GetValue(LastConfirmedTextProperty);
            }

            set
            {
                this.SetValue(LastConfirmedTextProperty, value);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // When the template is reapplied, detach from the previous list so clicks on a
            // discarded list no longer confirm.
            if (_list != null)
            {
                _list.RemoveHandler(ListBox.MouseLeftButtonDownEvent, _handler);
            }

            _list = this.GetTemplateChild("Selector") as ListBox;

            if (_list != null)
            {
                // handledEventsToo is true because ListBox marks MouseLeftButtonDown handled while
                // selecting an item, so an ordinary subscription would never see clicks on
                // suggestions.
                _list.AddHandler(ListBox.MouseLeftButtonDownEvent, _handler, true);
            }
        }

        /// <summary>
        /// Called before the KeyDown event occurs.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Base handling runs first, so Confirm reads Text after the toolkit has processed the
            // key.
            base.OnKeyDown(e);

            if (e.Key == Key.Enter)
            {
                this.Confirm();
            }
        }

        #endregion

        private void Confirm()
        {
            // LastConfirmedText is set before the event is raised so TextConfirmed handlers can
            // read it.
            this.LastConfirmedText = this.Text;

            if (this.TextConfirmed != null)
            {
                this.TextConfirmed(this, EventArgs.Empty);
            }
        }

        private void ListMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Walk up from the clicked element until the ListBox is reached. Only a click inside a
            // ListBoxItem confirms; a click on the scrollbar or on empty list space reaches the
            // ListBox or a null parent first and does nothing.
            for (var parent = e.OriginalSource as UIElement; parent != null && !(parent is ListBox); parent = VisualTreeHelper.GetParent(parent) as UIElement)
            {
                if (parent is ListBoxItem)
                {
                    this.Confirm();
                    return;
                }
            }
        }
    }
}
