#region Using directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

#endregion

namespace Infragistics.Models.PropertyEditor.Utils
{
    public class ExtendedComboBox : ComboBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            //this method is being call everytime UpdateItemContainer event is fired
            var item = base.GetContainerForItemOverride();
            //need to set this for handling mouseOver event
            var container = item as ComboBoxItem;
            if (container != null)
            {
                // The sender is the ComboBoxItem, not the data item.
                container.MouseEnter += (sender, e) =>
                {
                    //make a copy to prevent threading issue
                    var handler = ItemMouseEnter;
                    if (handler != null)
                        handler(sender, e);
                    ;
                };
                container.MouseLeave += (sender, e) =>
                {
                    //make a copy to prevent threading issue
                    var handler = ItemMouseLeave;
                    if (handler != null)
                        handler(sender, e);
                    ;
                };
            }

            return item;
        }

        public event EventHandler<EventArgs> ItemMouseEnter;
        public event EventHandler<EventArgs> ItemMouseLeave;
    }
}
