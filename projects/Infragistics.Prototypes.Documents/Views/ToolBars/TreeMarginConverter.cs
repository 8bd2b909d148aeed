using System;
using System.Windows;
using System.Windows.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents.Services;
using CultureInfo = System.Globalization.CultureInfo;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// The converter that converts the <see cref="ExtendedTreeViewItem"/> information
    /// into the <see cref="Thickness"/> appropriate for its placement in the tree.
    /// </summary>
    public class TreeMarginConverter : IValueConverter
    {
        /// <summary>
        /// Converts the level into the <see cref="Thickness"/> according to the current x-space of the layer in
        /// the layers panel.
        /// </summary>
        public static Thickness ConvertLevelToThickness(int level)
        {
            // Each nesting level indents by 15 units, so level 0 gets no left margin and level 3
            // gets a left margin of 45.
            const int XLevelSpace = 15;
            int marginLeft = XLevelSpace * level;
            return new Thickness(marginLeft, 0, 0, 0);
        }


        #region IValueConverter Members

        /// <summary>
        /// Converts the <see cref="ExtendedTreeViewItem"/> parameter into the <see cref="Thickness"/> appropriate for its placement in the tree.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be an ExtendedTreeViewItem whose DataContext is a DataObjectTreeNode;
            // any other input throws InvalidCastException.
            var item = (ExtendedTreeViewItem)value;
            var level = LayersPanel.GetLevel((DataObjectTreeNode)item.DataContext);

            return ConvertLevelToThickness(level);
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way only.
            throw new NotImplementedException();
        }

        #endregion
    }
}
