using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Models.PropertyEditor.Utils
{
    // <summary>
    // An extended list box.
    // </summary>
    public class ExtendedListBox : ListBox
    {
        /// <summary>
        /// Identifies the <see cref="MouseOverItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverItemProperty =
            DependencyProperty.Register("MouseOverItem", typeof(Object), typeof(ExtendedListBox), null);

        /// <summary>
        /// Gets or sets the data item currently under the mouse.
        /// </summary>
        public Object MouseOverItem
        {
            get
            {
                return GetValue(MouseOverItemProperty);
            }
            set
            {
                SetValue(MouseOverItemProperty, value);
            }
        }

        /// <summary>
        /// Gets the container override.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each generated container forwards its pointer enter and leave, and MouseOverItem
            // tracks the hovered item. The sender is the ListBoxItem.
            DependencyObject container = base.GetContainerForItemOverride();

            ListBoxItem cbi = container as ListBoxItem;
            if (cbi != null)
            {
                cbi.MouseLeave += (sender, e) =>
                {
                    // Cleared before the event is raised, so ItemMouseLeave handlers already see
                    // null.
                    MouseOverItem = null;

                    if (ItemMouseLeave != null)
                    {
                        ItemMouseLeave(sender, e);
                    }
                };

                cbi.MouseEnter += (sender, e) =>
                {
                    // Set to the container's DataContext before the event is raised, so
                    // ItemMouseEnter handlers see the hovered data item.
                    MouseOverItem = ((ListBoxItem)sender).DataContext;

                    if (ItemMouseEnter != null)
                    {
                        ItemMouseEnter(sender, e);
                    }
                };
            }

            return container;
        }

        /// <summary>
        /// Occurs when the mouse has entered an item.
        /// </summary>
        public event EventHandler<EventArgs> ItemMouseEnter;

        /// <summary>
        /// Occurs when the mouse has left an item.
        /// </summary>
        public event EventHandler<EventArgs> ItemMouseLeave;
    }
}
