using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CALTADEX.GUI
{
    public static class ControlHelper
    {
        public static void SelectNextControl(this Control control)
        {
            // Only a direct Panel parent is searched. Otherwise nothing happens.
            if (control.Parent is Panel)
            {
                var parentPanel = control.Parent as Panel;
                var ordered = parentPanel.Children.OfType<Control>().OrderBy(c => c.TabIndex).ToList();
                // A control that is not a tab stop starts the search from the first control.
                int index = control.IsTabStop ? ordered.IndexOf(control) : -1;
                // Takes the first match after the current control in TabIndex order, with
                // Children order breaking ties between equal TabIndex values.
                var nextControl = ordered.Skip(index + 1).Where(c => c.IsEnabled && c.IsTabStop).FirstOrDefault();
                if (null != nextControl)
                {
                    nextControl.Focus();
                }
            }
        }

        /// <summary>
        /// Moves focus to the next enabled, visible tab stop among the siblings of the control.
        /// </summary>
        public static void TabNext(this Control fromControl)
        {
            // The next control is chosen by list order, not by TabIndex.
            List<Control> siblings = DependencyObjectHelper.FindChildren<Control>((FrameworkElement)fromControl.Parent).Where(c => c.IsEnabled && c.IsTabStop && c.Visibility == Visibility.Visible).ToList();
            // A disabled, hidden or non-tab-stop source is not in the list, so focus stays put.
            // The last sibling also moves nowhere.
            if (siblings.Contains(fromControl))
            {
                int i = siblings.IndexOf(fromControl);
                var nextIndex = i + 1;
                if (siblings.Count > nextIndex)
                {
                    var targetChild = siblings[nextIndex];
                    // Focus is queued on the dispatcher so it runs after the current handler
                    // returns.
                    fromControl.Dispatcher.BeginInvoke(() =>
                    {
                        targetChild.Focus();
                        // highlight contents of text box.
                        var textBox = targetChild as TextBox;
                        if (null != textBox)
                        {
                            textBox.SelectAll();
                        }
                    });
                }
            }
        }

    }
}
