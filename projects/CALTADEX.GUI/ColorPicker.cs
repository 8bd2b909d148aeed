/*
 * Shows twelve colour swatch buttons in a wrap panel 120 wide. Each button is 24 plus a 3 margin
 * on each side, so 30 wide, which gives four per row in three rows. Clicking a swatch assigns its
 * colour to SelectedColor. The setter stores the colour, then raises the changing event and then
 * the changed event, both carrying the new colour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CALTADEX.GUI
{
    /// <summary>
    /// Picks a colour from a palette of swatches; raises SelectedColorChanging then
    /// SelectedColorChanged when the selection is set.
    /// </summary>
    public class ColorPicker : UserControl
    {
        public event SelectedColorChangingHandler SelectedColorChanging;
        public event SelectedColorChangedHandler SelectedColorChanged;

        Color _SelectedColor = Colors.Blue;
        public Color SelectedColor
        {
            get { return _SelectedColor; }
            // Both events fire on every assignment, even when the colour is unchanged, and
            // handlers of either event already see the new value in SelectedColor.
            set
            {
                _SelectedColor = value;
                if (SelectedColorChanging != null) SelectedColorChanging(this, new SelectedColorEventArgs(value));
                if (SelectedColorChanged != null) SelectedColorChanged(this, new SelectedColorEventArgs(value));
            }
        }

        public ColorPicker()
        {
            var Palette = new WrapPanel() { Width = 120 };
            foreach (var C in new[] { Colors.Blue, Colors.Red, Colors.Green, Colors.Orange, Colors.Purple, Colors.Brown, Colors.Black, Colors.Gray, Colors.Magenta, Colors.Teal, Colors.Navy, Colors.Olive })
            {
                var Swatch = new Button() { Width = 24, Height = 24, Margin = new Thickness(3), Background = new SolidColorBrush(C) };
                // C is the foreach variable, so each lambda captures its own swatch's colour.
                Swatch.Click += (Sender, Args) => SelectedColor = C;
                Palette.Children.Add(Swatch);
            }
            Content = Palette;
        }
    }
}
