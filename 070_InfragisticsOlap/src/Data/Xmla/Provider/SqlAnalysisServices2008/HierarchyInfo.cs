/*
 * Describes a hierarchy on an axis by name and the properties it exposes, each with a type; the
 * constants give the standard member property names.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class HierarchyInfo
    {
        public const string PropertyNameUniqueName = "UName";
        public const string PropertyNameCaption = "Caption";
        public const string PropertyNameLName = "LName";
        public const string PropertyNameLNumber = "LNum";
        public const string PropertyNameDisplayInfo = "DisplayInfo";

        public HierarchyInfo(string name, IEnumerable<XmlaPropertyType> properties)
        {
            Name = name;
            Properties = properties;
        }

        /// <summary>
        /// Unlike the other properties in these classes, the name can be changed after
        /// construction.
        /// </summary>
        public string Name { get; set; }

        public IEnumerable<XmlaPropertyType> Properties { get; private set; }
    }
}
