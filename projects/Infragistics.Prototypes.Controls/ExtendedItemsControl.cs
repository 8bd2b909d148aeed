using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents a control that allows users to browse a collection of items.
    /// </summary>
    public class ExtendedItemsControl : ItemsControl
    {
        #region Attached Properties

        /// <summary>
        /// Identifies the IsLastItem attached property.
        /// </summary>
        public static readonly DependencyProperty IsLastItemProperty =
            DependencyProperty.RegisterAttached("IsLastItem", typeof(bool), typeof(ExtendedItemsControl), new PropertyMetadata(false));

        /// <summary>
        /// Sets the value of the IsLastItem attached property on the specified object.
        /// </summary>
        /// <param name="element">The object to set the property value on.</param>
        /// <param name="value">The new value of the property.</param>
        public static void SetIsLastItem(DependencyObject element, bool value)
        {
            // Set on each item container; the default is false.
            element.SetValue(IsLastItemProperty, value);
        }

        /// <summary>
        /// Gets the value of the IsLastItem attached property on the specified object.
        /// </summary>
        /// <param name="element">The object to get the property value from.</param>
        /// <returns>The value of the property.</returns>
        public static bool GetIsLastItem(DependencyObject element)
        {
            return (bool)element.GetValue(IsLastItemProperty);
        }
        #endregion // Attached Properties

        /// <summary>
        /// Called when the control is preparing the specified container.
        /// </summary>
        /// <param name="element">The element that is being prepared.</param>
        /// <param name="item">The item this container is being prepared for.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // Items.Last() always has an item here because containers are prepared only for items
            // in Items. The comparison is by reference, so if the last item's reference appears
            // more than once, every one of those containers is marked.
            SetIsLastItem(element, this.Items.Cast<object>().Last() == item);
        }
    }
}
