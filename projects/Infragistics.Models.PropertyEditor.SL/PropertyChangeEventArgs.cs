using System;
using System.Collections.Generic;

namespace Infragistics.Models.PropertyEditor
{
    // <summary>
    // PropertyChangeEvent arguments.
    // </summary>
    public class PropertyChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        public Object OldValue { get; set; }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        public Object NewValue { get; set; }

        /// <summary>
        /// Gets or sets the changed property.
        /// </summary>
        public IEditableProperty Property { get; set; }

        /// <summary>
        /// Gets or sets the affected objects.
        /// </summary>
        public IEnumerable<Object> AffectedObjects { get; set; }
    }
}
