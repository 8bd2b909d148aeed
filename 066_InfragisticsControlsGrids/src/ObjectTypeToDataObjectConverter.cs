using System;
using System.Windows;
using System.Windows.Data;
using Infragistics.Olap;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Provides a converter that returns the data object of a hierarchical item.
    /// </summary>
    public class ObjectTypeToDataObjectConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Returns the data object for the input hierarchical item.
        /// </summary>
        /// <param name="value">The HierarchyItem value.</param>
        /// <param name="targetType">The type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The data object of the item.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a HierarchicalItem yields UnsetValue, so the binding falls
            // back.
            HierarchicalItem item = value as HierarchicalItem;
            if (item != null)
            {
                switch (item.ItemType)
                {
                    case ItemTypes.Level:
                        // Level items follow the first-child chain until a child carries a
                        // DataObject, and return that child's object. If the chain runs out first,
                        // the result is UnsetValue.
                        while (item.Items.Count > 0 && item.Items[0].DataObject == null)
                        {
                            item = item.Items[0];
                        };

                        if (item.Items.Count > 0)
                        {
                            return item.Items[0].DataObject;
                        }
                        break;
                    case ItemTypes.Member:
                        // Member items return the DataObject of the deepest first descendant. That
                        // value may be null.
                        while (item.Items.Count > 0)
                        {
                            item = item.Items[0];
                        }

                        return item.DataObject;
                    default:
                        return item.DataObject;
                }
            }

            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Returns <see cref="DependencyProperty.UnsetValue"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns><see cref="DependencyProperty.UnsetValue"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way binding is supported; converting back always yields UnsetValue.
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
