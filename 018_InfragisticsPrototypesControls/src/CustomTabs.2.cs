/*
 * Restores the selected index after a tab is removed, if the base handling changed it and that
 * index still exists; every other collection change goes straight to the base handling.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    public class CustomTabs : TabControl
    {
        #region CTor

        public CustomTabs()
        {
            // Uses the stock TabControl style rather than a style keyed to this type.
            DefaultStyleKey = typeof(TabControl);
        }

        #endregion

        #region Methods

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Captured before the base call, because the base handling may change
                // SelectedIndex. Example: four tabs with index 2 selected, one removed: if the
                // selection moved, index 2 is selected again, whichever tab now sits there; with
                // only two tabs left, index 2 is out of range and the base choice stands.
                int selectedIndex = Items.IndexOf(SelectedItem);

                base.OnItemsChanged(e);

                if (selectedIndex != SelectedIndex)
                {
                    if (selectedIndex >= 0 && selectedIndex < Items.Count)
                    {
                        SelectedIndex = selectedIndex;
                    }
                }
            }
            else
            {
                base.OnItemsChanged(e);
            }
        }

        #endregion
    }
}
