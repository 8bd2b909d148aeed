/*
 * A content control with a bool Waiting property that moves the control between the template's
 * visual states "Wait" (true) and "Normal" (false).
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CALTADEX.GUI {
    public class AsyncBox : ContentControl {

        Grid LayoutRoot = null!;
        public bool Waiting { get { return (bool)GetValue(WaitingProperty); } set { SetValue(WaitingProperty, value); } }
        /// <summary>
        /// The callback runs on every change of Waiting and picks the state from the new value.
        /// </summary>
        public static readonly DependencyProperty WaitingProperty = DependencyProperty.Register("Waiting", typeof(bool), typeof(AsyncBox), new PropertyMetadata(false, (Obj, Args) => { AsyncBox a = Obj as AsyncBox; if ((bool)Args.NewValue) VisualStateManager.GoToState(a, "Wait", false); else VisualStateManager.GoToState(a, "Normal", false); }));

        /// <summary>
        /// Makes WPF look up the default style keyed on the AsyncBox type.
        /// </summary>
        public AsyncBox() { DefaultStyleKey = typeof(AsyncBox); }
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            LayoutRoot = GetTemplateChild("LayoutRoot") as Grid;

            // Puts the control into the "Normal" state once its template is applied.
            VisualStateManager.GoToState(this, "Normal", false);
        }
    }
}
