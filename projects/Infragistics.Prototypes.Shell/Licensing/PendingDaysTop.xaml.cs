/*
 * Shows the remaining trial days as a badge. Hovering switches between the MouseOver and Normal
 * visual states, and on load an arc is sized from the view model's pending and total trial days.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Prototypes.Shell.Licensing
{
    public partial class PendingDaysTop : UserControl
    {
        public PendingDaysTop()
        {
            InitializeComponent();
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // GoToState finds the state by name, so these names must match the states defined in
            // the control's markup.
            VisualStateManager.GoToState(this, "MouseOver", true);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            VisualStateManager.GoToState(this,"Normal", true);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as LicensingViewModel;
            // The guard skips the arc when there is no view model, the total is zero (avoiding
            // division by zero), or the pending days exceed the total.
            if (viewModel != null && viewModel.PendingTrialDays <= viewModel.TotalTrialDays && viewModel.TotalTrialDays > 0)
            {
                // Integer arithmetic sets the start angle: 10 of 30 days gives 360 - 3600/30 =
                // 240, and 7 of 30 gives 360 - 2520/30 = 276. The angle is set only when the
                // control loads.
                Arc.StartAngle = 360 - ((360*viewModel.PendingTrialDays)/viewModel.TotalTrialDays);
            }
        }
    }
}
