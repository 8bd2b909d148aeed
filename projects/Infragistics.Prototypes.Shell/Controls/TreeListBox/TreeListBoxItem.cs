/*
 * List item container for TreeListBox. It declares the Highlighted and NotHighlighted states that
 * the list box switches between. It exposes IsExpanded, which defaults to false, and
 * ExpanderVisibility, which defaults to Visible, for its template. ListBox is the owner that
 * TreeListBox assigns when it creates the container.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Shell.Controls.TreeListBox
{
  [TemplateVisualState(Name = "NotHighlighted", GroupName = "HighlightStates")]
  [TemplateVisualState(Name = "Highlighted", GroupName = "HighlightStates")]
  public class TreeListBoxItem : ExtendedListBoxItem
  {
    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(TreeListBoxItem), new PropertyMetadata(false));

    public static readonly DependencyProperty ExpanderVisibilityProperty = DependencyProperty.Register("ExpanderVisibility", typeof(Visibility), typeof(TreeListBoxItem), new PropertyMetadata(Visibility.Visible));

    private Storyboard _dropFeedbackStoryboard;

    public TreeListBox ListBox { get; set; }

    public bool IsExpanded
    {
      get { return (bool)this.GetValue(IsExpandedProperty); }
      set { this.SetValue(IsExpandedProperty, value); }
    }

    public Visibility ExpanderVisibility
    {
      get { return (Visibility)this.GetValue(ExpanderVisibilityProperty); }
      set { this.SetValue(ExpanderVisibilityProperty, value); }
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Stays null when the template has no element named DropFeedbackStoryboard, or when that
      // element is not a Storyboard.
      _dropFeedbackStoryboard = this.GetTemplateChild("DropFeedbackStoryboard") as Storyboard;
    }

    /// <summary>
    /// Has no effect until a template providing the storyboard has been applied.
    /// </summary>
    public void ShowDropFeedback()
    {
      if (_dropFeedbackStoryboard != null)
        _dropFeedbackStoryboard.Begin();
    }
  }
}
