/*
 * ProgressBar subclass that adds track and progress brushes and derives an indicator visibility
 * from the current value. The visibility is recomputed when the control loads and again on every
 * value change: Visible while Value is above zero and Collapsed at zero or below.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    public class ProgressView : ProgressBar
    {
        public ProgressView()
        {
            // Both handlers call the same update; the Loaded hook covers a value set before the
            // control entered the tree, which may raise no ValueChanged afterwards.
            this.Loaded += new RoutedEventHandler(ProgressViewLoaded);
            this.ValueChanged += new RoutedPropertyChangedEventHandler<double>(ProgressViewValueChanged);
        }
        
        /// <summary>
        /// Defaults to Visible, so until Loaded runs a zero value still shows the indicator.
        /// </summary>
        public static readonly DependencyProperty ProgressBarIndicatorVisibilityProperty = DependencyProperty.Register("ProgressBarIndicatorVisibility", typeof(Visibility), typeof(ProgressView), new PropertyMetadata(Visibility.Visible));
       
        public static readonly DependencyProperty ProgressBrushProperty = DependencyProperty.Register("ProgressBrush", typeof(Brush), typeof(ProgressView), new PropertyMetadata(null));

        public static readonly DependencyProperty TrackBrushProperty = DependencyProperty.Register("TrackBrush", typeof(Brush), typeof(ProgressView), new PropertyMetadata(null));

        public Brush TrackBrush
        {
            get { return (Brush)GetValue(TrackBrushProperty); }
            set { SetValue(TrackBrushProperty, value); }
        }

        public Brush ProgressBrush
        {
            get { return (Brush)GetValue(ProgressBrushProperty); }
            set { SetValue(ProgressBrushProperty, value); }
        }

        public Visibility ProgressBarIndicatorVisibility
        {
            get { return (Visibility)GetValue(ProgressBarIndicatorVisibilityProperty); }
            set { SetValue(ProgressBarIndicatorVisibilityProperty, value); }
        }

        /// <summary>
        /// Public, unlike the ValueChanged handler, but does the same recomputation.
        /// </summary>
        public void ProgressViewLoaded(object sender, RoutedEventArgs e)
        {
            this.SetProgressBarIndicatorVisibility();
        }
        private void ProgressViewValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.SetProgressBarIndicatorVisibility();
        }

        private void SetProgressBarIndicatorVisibility()
        {
            // For example Value 0 gives Collapsed and Value 0.1 gives Visible; a negative value
            // also gives Collapsed.
            this.ProgressBarIndicatorVisibility = this.Value > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
