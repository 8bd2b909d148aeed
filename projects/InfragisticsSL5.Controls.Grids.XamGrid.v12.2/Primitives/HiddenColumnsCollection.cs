using System.Windows;
using System.Collections;
using Infragistics.Collections;

namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// Provides a collection of <see cref="Column"/> objects.
    /// </summary>
    public class HiddenColumnsCollection : CollectionBase<Column>
    {
        /// <summary>
        /// Clears the collection through ResetItems, the base collection's own reset, rather than
        /// removing columns one at a time.
        /// </summary>
        internal void Reset()
        {
            this.ResetItems();
        }
    }
}
