/*
 * Builds the map visuals for planned route points: a callout for a single point and a counter
 * badge for a group of points. Both visuals use the same fill and stroke brushes, which the
 * MarkerColor setter rebuilds from one color and the constructor first sets to blue. Create puts a
 * point's label, weight and volume strings into a small grid inside a down-arrow callout, while
 * CreateGroup shows only how many objects the group holds.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CALTADEX.GUI;
using CALTADEX.Maps;

namespace CALTADEX.Storage
{
    public class PlannedRoutePointPresenter : GroupingPresenter
    {
        private LinearGradientBrush MarkerBrush = null;
        private Brush MarkerStrokeBrush = null;

        private Color _MarkerColor;
        public Color MarkerColor
        {
            get { return _MarkerColor; }
            set
            {
                _MarkerColor = value;
                // Each set creates new brush objects, so visuals built earlier keep their old
                // color; the gradient runs diagonally from white at the top-left to the chosen
                // color at the bottom-right.
                MarkerBrush = new LinearGradientBrush();
                (MarkerBrush).MappingMode = BrushMappingMode.RelativeToBoundingBox;
                (MarkerBrush).GradientStops.Add(new GradientStop() { Color = Colors.White, Offset = 0 });
                (MarkerBrush).GradientStops.Add(new GradientStop() { Color = value, Offset = 1 });
                MarkerStrokeBrush = new SolidColorBrush(value);
            }
        }

        public PlannedRoutePointPresenter()
        {
            // Setting the color here fills both brushes, so Create and CreateGroup never receive
            // null brushes.
            MarkerColor = (Colors.Blue);
        }


        public override FrameworkElement Create(object DataContext)
        {
            // DataContext must be a PlannedRoutePoint; any other type makes this cast throw.
            var o = (CALTADEX.Data.PlannedRoutePoint)DataContext;

            Grid g = new Grid();
            g.DataContext = (DataContext);
            // Two auto-sized columns and two auto-sized rows: the label spans both columns in the
            // first row, and weight and volume sit side by side below it.
            g.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
            g.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
            g.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            g.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });

            var addr = new TextBlock()
            {
                Foreground = new SolidColorBrush(Colors.White),
                FontWeight = FontWeights.Bold,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
            };

            addr.Text = o.Label;

            Grid.SetColumn(addr, 0);
            Grid.SetColumnSpan(addr, 2);
            Grid.SetRow(addr, 0);
            g.Children.Add(addr);

            var v1 = new TextBlock()
            {
                Foreground = new SolidColorBrush(Colors.White),
                FontSize = 9,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(0)
            };

            v1.Text = o.DownWeightStr;

            Grid.SetColumn(v1, 0);
            Grid.SetRow(v1, 1);
            g.Children.Add(v1);

            var v2 = new TextBlock()
            {
                Foreground = new SolidColorBrush(Colors.White),
                FontSize = 9,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(4, 0, 0, 0)
            };

            // The 4-pixel left margin keeps the volume text apart from the weight text.
            v2.Text = o.DownVolume1Str;

            Grid.SetColumn(v2, 1);
            Grid.SetRow(v2, 1);
            g.Children.Add(v2);

            var c = new DownArrowCallout();
            c.Children.Add(g);
            // The brushes are the presenter's current instances, shared with every other marker it
            // created since the last color change.
            c.CalloutFill = MarkerBrush;
            c.CalloutStroke = MarkerStrokeBrush;

            return c;
        }

        public override FrameworkElement CreateGroup(List<IGroupingMapObject> Objects)
        {
            // The badge shows only the object count, so a group of three objects shows "3" and an
            // empty list shows "0".
            var b = new Border()
            {
                Background = MarkerBrush,
                BorderBrush = MarkerStrokeBrush,
                CornerRadius = new CornerRadius(2),
                BorderThickness = new Thickness(1),
                Padding = new Thickness(1),
                Child = new TextBlock()
                {
                   Text = Objects.Count.ToString(),
                   Margin = new Thickness(4,0,4,0),
                   Foreground = new SolidColorBrush(Colors.White),
                   FontWeight = FontWeights.Bold,
                }
            };

            return b;
        }

    }
}
