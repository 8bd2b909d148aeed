/*
 * Pairs a property name with the text of its declared type; the constant names the XML attribute
 * that carries the type.
 */
namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class XmlaPropertyType
    {
        public const string TypeAttributeName = "type";

        public XmlaPropertyType(string name, string type)
        {
            Name = name;
            PropertyType = type;
        }

        public string Name { get; private set; }

        public string PropertyType { get; private set; }
    }
}
