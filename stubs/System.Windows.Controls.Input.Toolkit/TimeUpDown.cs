// Stands in for the Silverlight Toolkit's System.Windows.Controls.TimeUpDown (a time spinner): holds Value, raises ValueChanged.
namespace System.Windows.Controls
{
    /// <summary>
    /// Unlike the Toolkit's control, this stub has no template, text editing or spinning; setting
    /// Value only raises ValueChanged.
    /// </summary>
    public class TimeUpDown : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(DateTime?), typeof(TimeUpDown), new PropertyMetadata(null, OnValuePropertyChanged));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<DateTime?> ValueChanged;

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var handler = ((TimeUpDown)d).ValueChanged;
            if (handler != null)
                handler(d, new RoutedPropertyChangedEventArgs<DateTime?>((DateTime?)e.OldValue, (DateTime?)e.NewValue));
        }
    }
}
