using System.Collections.Specialized;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Presents multiple sets of data as overlapping tabs, where the user can activate the desired set by clicking the corresponding tab.
    /// </summary>
    public class CustomTabs : TabControl
    {
        /// <summary>
        ///Initializes a new <see cref="CustomTabs"/> instance.
        /// </summary>
        public CustomTabs()
        {
            // Uses TabControl's default style, so this control gets the standard tab template.
            DefaultStyleKey = typeof(TabControl);
        }

        /// <summary>
        /// Handles the <see cref="Items.ItemCollection.CollectionChanged"/> event from the changed item collection.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // This fix preserves the SelectedIndex after removing an item from the Items collection.

                int savedSelectedIndex = Items.IndexOf(SelectedItem);

                base.OnItemsChanged(e);

                // Restores only an index that differs from the current one and is still within
                // Items.
                if (savedSelectedIndex != SelectedIndex && savedSelectedIndex >= 0 && savedSelectedIndex < Items.Count)
                {
                    SelectedIndex = savedSelectedIndex;
                }
            }
            else
            {
                base.OnItemsChanged(e);
            }
        }
    }
}
