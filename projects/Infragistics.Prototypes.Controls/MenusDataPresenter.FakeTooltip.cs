/*
 * A content control that shows or hides itself through Open and Closed visual states instead of a
 * popup. IsOpen changes pick the state, and each template application starts in Closed. What open
 * or closed looks like is left to the template's states.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    [TemplateVisualState(GroupName="OpenStates", Name="Closed")]
    [TemplateVisualState(GroupName="OpenStates", Name="Open")]
    public class FakeTooltip : ContentControl
    {
        public FakeTooltip()
        {
            this.DefaultStyleKey = typeof(FakeTooltip);
        }

        public bool IsOpen
        {
            get { return (bool) GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof (bool), typeof (FakeTooltip),
                                        new PropertyMetadata(false, OnIsOpenChanged));

        public override void OnApplyTemplate()
        {
            // Set before base template handling, regardless of the current IsOpen value.
            VisualStateManager.GoToState(this, "Closed", true);
            base.OnApplyTemplate();
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FakeTooltip toolTip = (FakeTooltip) d;
            // Transitions are animated both ways, as the true argument asks.
            if ((bool) e.NewValue)
            {
                VisualStateManager.GoToState(toolTip, "Open", true);
            }
            else
            {
                VisualStateManager.GoToState(toolTip, "Closed", true);
            }
        }
    }
}
