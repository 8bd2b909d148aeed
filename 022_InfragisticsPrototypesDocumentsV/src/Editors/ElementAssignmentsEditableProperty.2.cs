/*
 * An editable property shown as a string. It reads through the supplied delegate and writes by
 * finding the definition whose Description equals the chosen text. It then applies each
 * DataProperty-to-value pair in that definition's ValueAssignments to the object, which is why
 * UpdatesMultipleProperties is true. A null value, no matching definition, or no assignments
 * leaves the object unchanged.
 */
using System;
using System.Linq;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class ElementAssignmentsEditableProperty : EditableProperty 
    {
        Func<object, object> _getValue;

        public ElementAssignmentsEditableProperty(Func<object, object> getValue)
        {
            _getValue = getValue;
        }

        #region Overrides

        public override bool UpdatesMultipleProperties
        {
            get { return true; }
        }

        public override Type PropertyType
        {
            get { return typeof(string); }
        }

        public ElementControlPickerDefinition[] Definitions { get; set; }

        public override object GetValue(object obj)
        {
            return _getValue.Invoke(obj);
        }

        public override void SetValue(object obj, object value)
        {
            var dataObj = (DataObject)obj;
            if (value == null)
                return;

            // Definitions must be set before a write. If several definitions share a description,
            // the first one wins.
            var matchingDefinition = Definitions.FirstOrDefault(def => def.Description == value.ToString());
            if (matchingDefinition == null)
                return;

            var dict = matchingDefinition.ValueAssignments;
            if (dict == null)
                return;

            // Properties are set in the dictionary's enumeration order, one SetValue call each.
            foreach (DataProperty property in dict.Keys)
            {
                var val = dict[property];

                property.SetValue(dataObj, val);
            }
        }

        #endregion // Overrides
    }
}
