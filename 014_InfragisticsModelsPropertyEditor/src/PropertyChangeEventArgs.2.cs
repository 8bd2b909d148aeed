using System;
using System.Collections.Generic;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// Contains the changed property and old and new values for property change notification events
    /// </summary>
    public class PropertyChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>
        /// The old value.
        /// </value>
        public object OldValue { get; set; }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>
        /// The new value.
        /// </value>
        public object NewValue { get; set; }

        /// <summary>
        /// The property that changed
        /// </summary>
        public IEditableProperty Property { get; set; }

        /// <summary>
        /// List of objects affected by the change (usually the objects in the selection)
        /// </summary>
        public IEnumerable<object> AffectedObjects { get; set; }
    }
}
