/*
 * Overlay page showing a progress bar and caption. In non-blocking mode it also shifts an
 * indicator toward the bottom-right corner. SetProgress sets the mode, the bar range and the
 * caption. The mode flag then governs the layout handler, which recomputes the indicator offset
 * only when the root or indicator size changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace CALTADEX.GUI
{
    public partial class LoadingProgressPage : Page
    {
        /// <summary>
        /// Set by SetProgress. While it is false, the layout handler returns at once.
        /// </summary>
        public bool NonBlock = false;
        public LoadingProgressPage()
        {
            // Required to initialize variables
            InitializeComponent();
            // Making the page its own DataContext lets the XAML bind to this page's members.
            Loaded += (Sender, Args) => {
                DataContext = this;
            };
            LayoutUpdated += LoadingProgressPage_LayoutUpdated;
        }

        void LoadingProgressPage_LayoutUpdated(object sender, EventArgs e)
        {
            if (!NonBlock)
                return;

            // Sizes are unchanged since the last pass, so the handler returns instead of
            // rebuilding the transform on every layout update.
            if ((LayoutRoot.ActualWidth == LW) && (LayoutRoot.ActualHeight == LH) && 
                (Indicator.ActualWidth == IW) && (Indicator.ActualHeight == IH))
                return;

            LW = LayoutRoot.ActualWidth;
            LH = LayoutRoot.ActualHeight;
            IW = Indicator.ActualWidth;
            IH = Indicator.ActualHeight;

            // X = floor((LW − IW)/2 − 8). For a centred indicator, this moves its right edge to 8
            // pixels inside the page edge. Example: LW=800 and IW=100 give 342, so a left edge at
            // 350 moves to 692 and the right edge lands at 792. Y is computed the same way from
            // the heights.
            TranslateTransform TT = new TranslateTransform() { 
                X = Math.Floor(LW - IW - 8 - (LW - IW) / 2),
                Y = Math.Floor(LH - IH - 8 - (LH - IH) / 2)
            };
            Indicator.RenderTransform = TT;
        }

        /// <summary>
        /// Last measured sizes. −1 never equals an actual size, so the first pass always positions
        /// the indicator.
        /// </summary>
        double LW = -1, LH = -1, IW = -1, IH = -1;

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        public void SetProgress(string sPart, string sFrom, int Progress, int Total, bool NonBlocking)
        {
            NonBlock = NonBlocking;
            // In non-blocking mode, the transparent background and disabled hit testing let the
            // content beneath show through and receive clicks.
            if (NonBlock)
            {
                LayoutRoot.Background = new SolidColorBrush(Colors.Transparent);
                LayoutRoot.IsHitTestVisible = false;
            }
            ProgressBar.Minimum = 0;
            ProgressBar.Maximum = (double)Total;
            ProgressBar.Value = (double)Progress;
            // The caption is the part text alone, or "part progress from total", for example
            // "Loading 3 of 10".
            if (string.IsNullOrWhiteSpace(sFrom))
            {
                Part.Text = sPart;
            }
            else
            {
                Part.Text = sPart + " " + Progress.ToString() + " " + sFrom + " " + Total.ToString();
            }
            // An empty or blank part text collapses the caption.
            if (string.IsNullOrWhiteSpace(sPart))
            {
                Part.Visibility = Visibility.Collapsed;
            }
        }
    }
}
