/*
 * Button with an IsChecked property that defaults to false. Each change switches the button
 * between its Checked and Unchecked visual states. The switch is queued on the dispatcher, so it
 * uses whatever IsChecked value holds when the queued call runs.
 */
using Infragistics.Prototypes.Extensions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Shell.Controls.TreeListBox
{
  [TemplateVisualState(Name = "Unchecked", GroupName = "CheckStates")]
  [TemplateVisualState(Name = "Checked", GroupName = "CheckStates")]
  public class TreeListBoxItemExpander : Button
  {
    private static void IsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = (TreeListBoxItemExpander)d;
      control.Dispatcher.BeginInvoke(() =>
      {
        VisualStateManager.GoToState(control, (control as TreeListBoxItemExpander).IsChecked ? "Checked" : "Unchecked", true);
      });
    }
    public static readonly DependencyProperty IsCheckedProperty =
      DependencyProperty.Register("IsChecked", typeof(bool), typeof(TreeListBoxItemExpander), new PropertyMetadata(false, IsCheckedChanged));
    public bool IsChecked
    {
      get { return (bool)GetValue(IsCheckedProperty); }
      set { SetValue(IsCheckedProperty, value); }
    }
  }
}
