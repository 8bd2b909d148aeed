/*
 * Editable property whose read comes from a supplied delegate. A write does not set the value
 * itself. It looks up the picker definition whose Description matches the value's text and applies
 * every property assignment in that definition to the DataObject.
 */
#region Using directives

using System;
using System.Linq;

using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;

#endregion // Using directives

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class ElementAssignmentsEditableProperty : EditableProperty
    {
        private readonly Func<object, object> _getValue;

        public ElementAssignmentsEditableProperty(Func<object, object> getValue)
        {
            _getValue = getValue;
        }

        /// <summary>
        /// True because one write may set several properties of the element.
        /// </summary>
        public override bool UpdatesMultipleProperties
        {
            get { return true; }
        }

        public override Type PropertyType
        {
            get { return typeof(string); }
        }

        public ElementControlPickerDefinition[] Definitions { get; set; }

        /// <summary>
        /// The delegate passed to the constructor decides what is shown as the current value.
        /// </summary>
        public override object GetValue(object obj)
        {
            return _getValue.Invoke(obj);
        }

        public override void SetValue(object obj, object value)
        {
            var element = (DataObject)obj;

            if (value == null)
                return;
            
            // Definitions must be set before any write, since FirstOrDefault throws on null. A
            // null value, no matching description or null ValueAssignments all return without
            // changing anything.
            ElementControlPickerDefinition definition = Definitions.FirstOrDefault(def => def.Description == value.ToString());

            if (definition == null) return;
            var assignments = definition.ValueAssignments;

            if (assignments == null) return;
            // Assignments are applied in the dictionary's enumeration order, one SetValue call per
            // property.
            foreach (var prop in assignments.Keys)
            {
                var propValue = assignments[prop];

                prop.SetValue(element, propValue);
            }
        }
    }
}
