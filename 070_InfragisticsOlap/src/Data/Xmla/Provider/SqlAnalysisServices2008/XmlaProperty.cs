/*
 * A name and text value pair, built by Deserializer from each child element of a Member or Cell.
 */
namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class XmlaProperty
    {
        public XmlaProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
