/*
 * ContentControl that applies its VisualState string through VisualStateManager when it has visual
 * state groups of its own. Otherwise it passes the value to a VisualStateSwitcher found among its
 * visual children, which makes the same choice in turn.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

// ReSharper disable CheckNamespace
namespace Infragistics.Prototypes.Extensions
// ReSharper restore CheckNamespace
{
    public class VisualStateSwitcher : ContentControl
    {
        public static readonly DependencyProperty VisualStateProperty =
          DependencyProperty.Register("VisualState", typeof(string), typeof(VisualStateSwitcher), new PropertyMetadata(null, OnVisualStateChanged));

        public string VisualState
        {
            get { return (string)GetValue(VisualStateProperty); }
            set { SetValue(VisualStateProperty, value); }
        }

        private static void OnVisualStateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((VisualStateSwitcher)sender).UpdateVisualState();
        }

        private void UpdateVisualState()
        {
            // Groups are read only from this control itself.
            IList groups = VisualStateManager.GetVisualStateGroups(this);
            // Switch state if it has the visual state, else propagate it
            if (groups != null && groups.Count > 0)
            {
                GoToElementState(this, VisualState);
            }
            else
            {
                // Try to pass it over...
                var found = this.FindVisualChildByType<VisualStateSwitcher>();
                // With no switcher found, the state is silently dropped.
                if (found != null)
                {
                    // Setting the same value the child already holds raises no change callback, so
                    // nothing is forwarded further.
                    found.VisualState = VisualState;
                }
            }
        }

        private void GoToElementState(FrameworkElement element, string state)
        {
            // Uses transitions when moving between states.
            VisualStateManager.GoToElementState(element, state, true);
        }
    }
}
