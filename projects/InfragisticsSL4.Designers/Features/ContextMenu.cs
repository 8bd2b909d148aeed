using System.Collections.Generic;

namespace Infragistics.Designers.Features
{
    /// <summary>
    /// This class serves as a description for a ContextMenu that should be displayed on the requesting UI
    /// either by the owning tool/controller or by a designer
    /// </summary>
    public class ContextMenu
    {
        /// <summary>
        /// Items are kept as given, not copied, so later changes to the source sequence show in the
        /// menu.
        /// </summary>
        public ContextMenu(IEnumerable<MenuItem> items)
        {
            Items = items;
        }

        public IEnumerable<MenuItem> Items { get; private set; }
    }
}
