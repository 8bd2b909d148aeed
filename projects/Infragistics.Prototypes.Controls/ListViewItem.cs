using System;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents an item in the list view.
    /// </summary>
    public class ListViewItem : ContentControl
    {
        /// <summary>
        /// Initializes a new <see cref="ListViewItem"/> instance.
        /// </summary>
        public ListViewItem()
        {
            // Looks up the default style by this type.
            DefaultStyleKey = typeof(ListViewItem);
        }
    }

    /// <summary>
    /// Provides data for <see cref="ListView"/> events.
    /// </summary>
    public class ListViewItemEventArgs : EventArgs
    {
        private readonly ListViewItem _item;

        /// <summary>
        /// Initializes a new <see cref="ListViewItemEventArgs"/> instance.
        /// </summary>
        /// <param name="item">A <see cref="ListViewItem"/>.</param>
        public ListViewItemEventArgs(ListViewItem item)
        {
            // Stored as given; the constructor does not check for null.
            _item = item;
        }

        /// <summary>
        /// Gets the <see cref="ListViewItem"/>.
        /// </summary>
        public ListViewItem Item
        {
            get { return _item; }
        }
    }
}
