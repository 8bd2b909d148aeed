using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// The FocusAction moves the keyboard focus to a control.
    /// </summary>
    public class FocusAction : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// The Target dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(Control), typeof(FocusAction), null);

        /// <summary>
        /// The control that should receive the focus. If not set, the associated object is used.
        /// </summary>
        public Control Target
        {
            get { return GetValue(TargetProperty) as Control; }
            set { SetValue(TargetProperty, value); }
        }

        /// <summary>
        /// Focuses the target control on the UI thread.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected override void Invoke(object parameter)
        {
            // An explicit Target wins. Otherwise the associated object is used only if it is a
            // Control, and for anything else nothing happens.
            var target = Target ?? AssociatedObject as Control;
            if (target != null)
            {
                // The result of Focus is ignored, so a control that cannot take focus is not
                // reported.
                UIElementExtensions.RunOnUi(() => target.Focus(), true);
            }
        }
    }
}
