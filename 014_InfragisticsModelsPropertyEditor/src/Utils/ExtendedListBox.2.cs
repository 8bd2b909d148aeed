#region Using directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

#endregion

namespace Infragistics.Models.PropertyEditor.Utils
{
    public class ExtendedListBox : ListBox
    {
        #region MouseOverItem

        public static readonly DependencyProperty MouseOverItemProperty =
            DependencyProperty.Register("MouseOverItem",
            typeof(object),
            typeof(ExtendedListBox), null);


        /// <summary>
        /// Holds the DataContext of the item under the mouse, or null once the mouse leaves an
        /// item.
        /// </summary>
        public object MouseOverItem
        {
            get { return GetValue(MouseOverItemProperty); }
            set { SetValue(MouseOverItemProperty, value); }
        }

        #endregion

        #region Overrides

        protected override DependencyObject GetContainerForItemOverride()
        {
            //this method is being call everytime UpdateItemContainer event is fired
            var item = base.GetContainerForItemOverride();
            //need to set this for handling mouseOver event
            var container = item as ListBoxItem;
            if (container != null)
            {
                container.MouseLeave += (sender, e) =>
                    {
                        //clear MouseOverItem
                        MouseOverItem = null;

                        //make a copy to prevent threading issue
                        var handler = ItemMouseLeave;
                        if (handler != null)
                            handler(sender, e);;
                    };
                container.MouseEnter += (sender, e) =>
                    {
                        //set the MouseOverItem to DataContext of the MouseEvent
                        MouseOverItem = ((ListBoxItem)sender).DataContext;

                        //make a copy to prevent threading issue
                        var handler = ItemMouseEnter;
                        if (handler != null)
                            handler(sender, e);;
                    };
            }

            return item;
        }

        #endregion

        /// <summary>
        /// Event that fires every time the mouse enters an item
        /// </summary>
        public event EventHandler<EventArgs> ItemMouseEnter;
        /// <summary>
        /// Event that fires every time the mouse leaves an item
        /// </summary>
        public event EventHandler<EventArgs> ItemMouseLeave;
    }
}
