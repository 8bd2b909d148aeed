/*
 * Builds the WPF visuals for delivery orders on the map. Create turns one order reference into a
 * down-arrow callout with its number on top and its weight and first volume below. CreateGroup
 * draws a blue badge with the count of objects merged into one cluster. Markers call Create both
 * for their on-map element and once for measuring, so this layout decides each marker's grouping
 * footprint and anchor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CALTADEX.Data;
using CALTADEX.Maps;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public class DeliveryOrderPresenter : GroupingPresenter
    {
        public override FrameworkElement Create(object DataContext)
        {
            // The cast is direct, so DataContext must be a DeliveryOrderExRef or an
            // InvalidCastException is thrown.
            DeliveryOrderExRef OrderRef = (DeliveryOrderExRef)DataContext;

            // Two auto-sized columns and two auto-sized rows. Row 0 holds the order number and row
            // 1 holds weight and volume side by side. Auto sizing shrinks the grid to its text, so
            // the measured callout is as tight as the text.
            Grid CalloutRoot = new Grid();
            CalloutRoot.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
            CalloutRoot.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
            CalloutRoot.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            CalloutRoot.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });

            TextBlock TxtCustomerName = new TextBlock()
            {
                Text = OrderRef.Number,
                Foreground = new SolidColorBrush(Colors.White),
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            // Spanning both columns centres the number over the full width of the weight and
            // volume row beneath it.
            Grid.SetColumn(TxtCustomerName, 0);
            Grid.SetColumnSpan(TxtCustomerName, 2);
            Grid.SetRow(TxtCustomerName, 0);
            CalloutRoot.Children.Add(TxtCustomerName);

            TextBlock TxtWeight = new TextBlock()
            {
                Text = OrderRef.WeightStr,
                Foreground = new SolidColorBrush(Colors.White),
                FontSize = 9,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0)
            };
            Grid.SetColumn(TxtWeight, 0);
            Grid.SetRow(TxtWeight, 1);
            CalloutRoot.Children.Add(TxtWeight);

            // The 4-unit left margin keeps the volume text apart from the weight in the
            // neighbouring column.
            TextBlock TxtVolume1 = new TextBlock()
            {
                Text = OrderRef.Volume1Str,
                Foreground = new SolidColorBrush(Colors.White),
                FontSize = 9,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(4, 0, 0, 0)
            };
            Grid.SetColumn(TxtVolume1, 1);
            Grid.SetRow(TxtVolume1, 1);
            CalloutRoot.Children.Add(TxtVolume1);

            // The callout element, not the grid, is returned, so it is what gets measured and
            // placed on the map.
            DownArrowCallout Callout = new DownArrowCallout();
            Callout.Children.Add(CalloutRoot);
            return Callout;
        }

        /// <summary>
        /// Only Objects.Count is shown, whatever the objects are. For example, five markers merged
        /// into one cluster show "5".
        /// </summary>
        public override FrameworkElement CreateGroup(List<IGroupingMapObject> Objects)
        {
            Border IMGroup = new Border()
            {
                Background = new SolidColorBrush(Colors.Blue),
                BorderBrush = new SolidColorBrush(Colors.Blue),
                CornerRadius = new CornerRadius(2),
                BorderThickness = new Thickness(2),
                Child = new TextBlock()
                {
                    Text = Objects.Count.ToString(),
                    Margin = new Thickness(4, 0, 4, 0),
                    Foreground = new SolidColorBrush(Colors.White),
                    FontWeight = FontWeights.Bold
                }
            };
            return IMGroup;
        }
    }
}
