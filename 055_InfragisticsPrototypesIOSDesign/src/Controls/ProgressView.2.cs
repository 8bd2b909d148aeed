/*
 * Extends the platform progress bar with track and progress brushes and an indicator visibility
 * value that is kept in step with Value. The constructor subscribes to Loaded and ValueChanged,
 * and both handlers call the same method, which shows the indicator only when Value is above zero.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    public class ProgressView : ProgressBar
    {
        #region Dependency Properties

        #region TrackBrushProperty

        public static readonly DependencyProperty TrackBrushProperty = DependencyProperty.Register("TrackBrush", typeof(Brush), typeof(ProgressView), new PropertyMetadata(null));

        public Brush TrackBrush
        {
            get { return (Brush)GetValue(TrackBrushProperty); }
            set { SetValue(TrackBrushProperty, value); }
        }

        #endregion

        #region ProgressBrushProperty

        public static readonly DependencyProperty ProgressBrushProperty = DependencyProperty.Register("ProgressBrush", typeof(Brush), typeof(ProgressView), new PropertyMetadata(null));
        public Brush ProgressBrush
        {
            get { return (Brush)GetValue(ProgressBrushProperty); }
            set { SetValue(ProgressBrushProperty, value); }
        }

        #endregion

        #region ProgressBarIndicatorVisibilityProperty

        /// <summary>
        /// Starts as Visible from its metadata and is only recomputed on Loaded or on a value
        /// change, so until then an empty bar still reports Visible.
        /// </summary>
        public static readonly DependencyProperty ProgressBarIndicatorVisibilityProperty = DependencyProperty.Register("ProgressBarIndicatorVisibility", typeof(Visibility), typeof(ProgressView), new PropertyMetadata(Visibility.Visible));
        public Visibility ProgressBarIndicatorVisibility
        {
            get { return (Visibility)GetValue(ProgressBarIndicatorVisibilityProperty); }
            set { SetValue(ProgressBarIndicatorVisibilityProperty, value); }
        }

        #endregion

        #endregion

        #region Constructor

        public ProgressView()
        {
            // Both subscriptions are needed: Loaded sets the visibility for whatever Value holds
            // at load time, and ValueChanged keeps it current after every later change.
            this.Loaded += this.ProgressViewLoaded;
            this.ValueChanged += this.ProgressViewValueChanged;
        }

        #endregion
        
        #region Methods

        public void ProgressViewLoaded(object sender, RoutedEventArgs e)
        {
            // Silverlight does not setup the ProgressBarIndicatorVisibility by itself
            this.SetProgressBarIndicatorVisibility();
        }

        private void ProgressViewValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Silverlight does not setup the ProgressBarIndicatorVisibility by itself
            this.SetProgressBarIndicatorVisibility();
        }

        private void SetProgressBarIndicatorVisibility()
        {
            // The test is strictly greater than zero, so Value 0 gives Collapsed and Value 0.01
            // gives Visible. A bar that stays at 0 keeps its indicator hidden.
            this.ProgressBarIndicatorVisibility = this.Value > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion  
    }
}
