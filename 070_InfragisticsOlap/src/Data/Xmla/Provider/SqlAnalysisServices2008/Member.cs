/*
 * Holds one Member element of a tuple: the value of its Hierarchy attribute and each child element
 * as a name and value property. The constants name the tag, the attribute and the property names
 * that may appear among those children, so callers can look up values in Properties by name.
 */
using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class Member
    {
        #region Public Constant Fields

        public const string PropertyNameUniqueName = "UName";
        public const string PropertyNameCaption = "Caption";
        public const string PropertyNameLName = "LName";
        public const string PropertyNameLNumber = "LNum";
        public const string PropertyNameDisplayInfo = "DisplayInfo";
        public const string PropertyNameParentUniqueName = "PARENT_UNIQUE_NAME";
        public const string PropertyNameAncestorNames = "ANCESTOR_NAMES";
        public const string PropertyNameChildrenCardinality = "CHILDREN_CARDINALITY";
        public const string TagName = "Member";
        public const string HierarchyAttributeName = "Hierarchy";
                
        #endregion // Public Constant Fields

        #region Constructor

        public Member(string hierarchy, IEnumerable<XmlaProperty> properties)
        {
            Hierarchy = hierarchy;
            Properties = properties;
        }

        #endregion // Constructor

        #region Public Instance Properties

        /// <summary>
        /// Null when the Member element has no Hierarchy attribute, since Deserializer casts a
        /// missing attribute to string.
        /// </summary>
        public string Hierarchy { get; private set; }

        public IEnumerable<XmlaProperty> Properties { get; private set; }

        #endregion // Public Instance Properties
    }
}
