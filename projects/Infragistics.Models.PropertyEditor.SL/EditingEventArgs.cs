/*
 * A plain settable data holder for an editing event. It holds the property, the affected objects,
 * the editor and an EmptyEdit flag, all unset until the sender fills them.
 */
using System;
using System.Collections.Generic;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Models.PropertyEditor
{
    public class EditingEventArgs : EventArgs
    {
        public IEditableProperty Property { get; set; }

        public IEnumerable<object> AffectedObjects { get; set; }

        public bool EmptyEdit { get; set; }

        public PropertyEditorControl Editor { get; set; }
    }
}
