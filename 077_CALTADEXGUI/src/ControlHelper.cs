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
                // A control that is not a tab stop starts the search from TabIndex 0.
                int index = control.IsTabStop ? control.TabIndex : 0;
                // Takes the first match in Children order, which is not necessarily the lowest
                // TabIndex above the current one.
                var nextControl = parentPanel.Children.OfType<Control>().Where(c => c.IsEnabled && c.IsTabStop && c.TabIndex > index).FirstOrDefault();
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
