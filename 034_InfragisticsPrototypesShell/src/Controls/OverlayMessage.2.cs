/*
 * Shows an overlay only for work that lasts a while and keeps it up long enough to be read.
 * Changes to IsOpenInProgress are deferred to the dispatcher and handled by UpdateIsOpenStatus,
 * which starts a one-second pre-delay timer. If work is still in progress when that timer fires,
 * IsOpen becomes true and a two-second post-delay timer starts. Ending the work closes the overlay
 * at once, unless the post-delay is still running, in which case its tick closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Shell.Controls
{
    public class OverlayMessage : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(OverlayMessage), new PropertyMetadata(false));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(OverlayMessage), new PropertyMetadata(null));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(OverlayMessage), new PropertyMetadata(null));

        public static readonly DependencyProperty IsOpenInProgressProperty = DependencyProperty.Register("IsOpenInProgress",
                                                                                                          typeof(bool),
                                                                                                          typeof(OverlayMessage),
                                                                                                          new PropertyMetadata(false, OnIsOpenInProgressChanged));

        private const double IsOpenPreDelayInSeconds = 1;
        private const double IsOpenPostDelayInSeconds = 2;
        private DispatcherTimer _isOpenPreDelay;
        private DispatcherTimer _isOpenPostDelay;

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public bool IsOpenInProgress
        {
            get { return (bool)GetValue(IsOpenInProgressProperty); }
            set { SetValue(IsOpenInProgressProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Both timers are created only here, so UpdateIsOpenStatus and the tick handlers
            // depend on the template having been applied.
            _isOpenPreDelay = new DispatcherTimer { Interval = TimeSpan.FromSeconds(IsOpenPreDelayInSeconds) };
            _isOpenPreDelay.Tick += IsOpenPreDelayTick;

            _isOpenPostDelay = new DispatcherTimer { Interval = TimeSpan.FromSeconds(IsOpenPostDelayInSeconds) };
            _isOpenPostDelay.Tick += IsOpenPostDelayTick;
        }

        public void UpdateIsOpenStatus()
        {
            if (IsOpenInProgress)
            {
                _isOpenPreDelay.Start();
            }
            else
            {
                // While the post-delay is running, the overlay stays open and that timer's tick
                // does the closing.
                if (!_isOpenPostDelay.IsEnabled)
                {
                    IsOpen = false;
                }
            }
        }

        private void IsOpenPreDelayTick(object sender, EventArgs e)
        {
            _isOpenPreDelay.Stop();
            if (IsOpenInProgress)
            {
                IsOpen = true;
                _isOpenPostDelay.Start();
            }
        }

        private void IsOpenPostDelayTick(object sender, EventArgs e)
        {
            // If work is still going when the minimum display time ends, the overlay stays open,
            // and because this timer is then stopped, the next change to false closes it directly.
            // For example, work from 0 to 1.5 seconds opens the overlay at 1 second and this tick
            // closes it at 3 seconds.
            if (!IsOpenInProgress)
            {
                IsOpen = false;
            }
            _isOpenPostDelay.Stop();
        }

        private static void OnIsOpenInProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (OverlayMessage)d;
            // Queued on the dispatcher, so the status check runs after the property change
            // callback returns.
            Deployment.Current.Dispatcher.BeginInvoke(ctrl.UpdateIsOpenStatus);
        }
    }
}
