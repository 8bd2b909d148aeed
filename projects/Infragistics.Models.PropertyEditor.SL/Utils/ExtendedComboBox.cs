using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Models.PropertyEditor.Utils
{
    // <summary>
    // An extended combo box.
    // </summary>
    public class ExtendedComboBox : ComboBox
    {
        /// <summary>
        /// Gets the container override.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each generated item container forwards its pointer enter and leave to the events
            // below. The sender is the ComboBoxItem, not the combo box.
            DependencyObject container = base.GetContainerForItemOverride();

            ComboBoxItem cbi = container as ComboBoxItem;
            if (cbi != null)
            {
                cbi.MouseEnter += (sender, e) =>
                {
                    // The event is read when the pointer moves, so handlers subscribed after the
                    // container was created are still called.
                    if (ItemMouseEnter != null)
                    {
                        ItemMouseEnter(sender, e);
                    }
                };

                cbi.MouseLeave += (sender, e) =>
                {
                    if (ItemMouseLeave != null)
                    {
                        ItemMouseLeave(sender, e);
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
