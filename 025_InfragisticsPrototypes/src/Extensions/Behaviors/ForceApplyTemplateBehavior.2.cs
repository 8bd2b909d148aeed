/*
 * Calls ApplyTemplate on the attached control the first time it loads, so its template is built at
 * that point.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class ForceApplyTemplateBehavior : Behavior<Control>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnLoaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= OnLoaded;
            base.OnDetaching();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unhooks itself first, so the template is applied once per attach. The later removal
            // in OnDetaching then does nothing.
            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.ApplyTemplate();
        }
    }
}
