/*
 * Moves keyboard focus to the attached element once it has loaded. The Loaded handler acts only
 * when the element is a Control. It queues Focus on the dispatcher instead of calling it directly,
 * so the call runs after the current Loaded processing has finished.
 */
namespace Infragistics.Prototypes.Extensions.Behaviors
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    public class SetFocusBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.Loaded += this.AssociatedObjectLoaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.Loaded -= this.AssociatedObjectLoaded;
        }

        private void AssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            // Elements that are not Controls are left alone.
            var control = this.AssociatedObject as Control;
            if (control != null)
            {
                Deployment.Current.Dispatcher.BeginInvoke(()=> control.Focus());
            }
        }
    }
}
