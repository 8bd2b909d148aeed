using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Infragistics.Prototypes.Extensions.Behaviors;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Scrolls a <see cref="Control"/> and the parent <see cref="ScrollViewer"/> 
    /// so that the <see cref="Control"/> that triggers this action is visible.
    /// </summary>
    public class ScrollIntoViewAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Identifies the TargetProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(Control), typeof(ScrollIntoViewAction), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the DurationProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(Duration), typeof(ScrollIntoViewAction), new PropertyMetadata(new Duration()));

        /// <summary>
        /// Gets or sets the <see cref="Control"/> to show when the <see cref="Control"/> this action is attached to is clicked.
        /// </summary>
        public Control Target
        {
            get { return (Control)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Duration after which the Animation ends.
        /// </summary>
        public Duration Duration
        {
            get { return (Duration)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        #region Methods

        /// <summary>
        /// Invokes the action.
        /// </summary>
        /// <param name="parameter"><see cref="System.Object"/></param>
        protected override void Invoke(object parameter)
        {
            // Falls back to the element that raised the trigger. If neither is a Control, nothing
            // scrolls.
            var target = this.Target ?? this.AssociatedObject as Control;

            if (target != null)
                ScrollIntoView(target, this.Duration);
        }

        private void ScrollIntoView(Control control, Duration duration)
        {
            ScrollViewer parent = control.FindVisualAncestorByType<ScrollViewer>();
            if (parent != null)
            {
                // The ScrollViewer is itself a Control, so this first brings it into view inside
                // any outer ScrollViewer, instantly and recursively. Only the innermost scroll
                // uses the requested Duration.
                this.ScrollIntoView(parent, new Duration(System.TimeSpan.Zero));

                // do the animations
                ScrollViewerExtensions.ScrollIntoViewAnimated(parent, control, duration); 
            }
        }

        #endregion // Methods
    }
}
