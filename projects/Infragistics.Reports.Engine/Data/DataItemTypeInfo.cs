/*
 * Records a data item's type and a map of field names to types. The first type added for a name is
 * kept, and unknown names read as object.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Reports.Engine.Data {

    /// <summary>
    /// Holds additional information about data item type and field types.
    /// </summary>
    internal class DataItemTypeInfo
    {
        public Type DataItemType { get; set; }

        public void AddFieldType(string fieldName, Type fieldType)
        {
            // A repeated name is ignored, so the earliest registration wins.
            if (!_fieldTypes.ContainsKey(fieldName))
                _fieldTypes.Add(fieldName, fieldType);
        }

        public Type GetFieldType(string fieldName)
        {
            // An unregistered field name falls back to typeof(object) instead of failing.
            if (!_fieldTypes.ContainsKey(fieldName))
                return typeof(object);
            return _fieldTypes[fieldName];
        }

        public IDictionary<string, Type> FieldTypes
        {
            get
            {
                return _fieldTypes;
            }
        }

        private readonly IDictionary<string, Type> _fieldTypes = new Dictionary<string, Type>();
    }
}
