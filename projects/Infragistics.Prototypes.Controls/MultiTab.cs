using System.Windows;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.Controls
{
    using global::System;

    /// <summary>
    /// Displays a collection of items similar to a TabControl, but each item can contain multiple rows of items.
    /// A new row is added each time the content overflows the Max Width.
    /// </summary>
    public class MultiTab : System.Windows.Controls.Control
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiTab"/> class.
        /// </summary>
        public MultiTab()
        {
            // Selects the default style keyed on MultiTab from the theme resources.
            this.DefaultStyleKey = typeof(MultiTab);
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// Raised when a Command Button is Clicked
        /// </summary>
        public event System.EventHandler CommandButtonClick;

        /// <summary>
        /// Occurs when new reordering occurs after user input
        /// </summary>
        public event EventHandler<MultiTabItemsOrderChangedEventArgs> MultiTabItemsOrderChanged;

        /// <summary>
        /// Occurs when reordering of items within the MultiTab has ended
        /// </summary>
        public event EventHandler MultiTabItemsReorderingEnded;
        #endregion Events

        #region Properties

        #region ActiveItem
        /// <summary>
        /// Gets or sets the Active Item
        /// </summary>
        /// <value>ActiveItem.</value>
        public object ActiveItem
        {
            // No change callback is registered, so setting ActiveItem triggers nothing in this
            // class. Any reaction has to come from the template or from bindings.
            get { return GetValue(ActiveItemProperty); }
            set { SetValue(ActiveItemProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ActiveItem"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ActiveItemProperty =
            DependencyProperty.Register("ActiveItem", typeof(object), typeof(MultiTab), new PropertyMetadata(null));
        #endregion ActiveItem

        #endregion Properties


        #region Methods

        #region Public Methods

        /// <summary>
        /// Handles the button click event by rasing the CommandButtonClick event to the outside world.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        public void OnCommandButtonClick(object sender, RoutedEventArgs e)
        {
            // Passes on the original sender, which is the clicked button and not the MultiTab, so
            // handlers must not assume sender is this control.
            if (CommandButtonClick != null)
            {
                CommandButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Called when MultiTab items order changed.
        /// </summary>
        /// <param name="e">The <see cref="Infragistics.Prototypes.Controls.MultiTabItemsOrderChangedEventArgs"/> instance containing the event data.</param>
        public virtual void OnMultiTabItemsOrderChanged(MultiTabItemsOrderChangedEventArgs e)
        {
            // Overrides that do not call the base method stop MultiTabItemsOrderChanged from being
            // raised.
            if (MultiTabItemsOrderChanged != null)
            {
                MultiTabItemsOrderChanged(this, e);
            }
        }

        /// <summary>
        /// Called when mult tab items reordering ended.
        /// </summary>
        public virtual void OnMultiTabItemsReorderingEnded()
        {
            // Overrides that do not call the base method stop MultiTabItemsReorderingEnded from
            // being raised.
            if (MultiTabItemsReorderingEnded != null)
            {
                MultiTabItemsReorderingEnded(this, EventArgs.Empty);
            }
        }
        #endregion Public Methods

        #endregion Methods
    }

    /// <summary>
    /// Arguments related to MultiTab items reorder.
    /// </summary>
    public class MultiTabItemsOrderChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the index of the old item.
        /// </summary>
        /// <value>The index of the old item.</value>
        public int OldItemIndex { get; set; }

        /// <summary>
        /// Gets or sets the index of the new item.
        /// </summary>
        /// <value>The index of the new item.</value>
        public int NewItemIndex { get; set; }
    }
}
