/*
 * Reads one row of an XMLA dimensions schema rowset into a Dimension. The name, unique name,
 * caption, description and default hierarchy are copied as text, and DIMENSION_TYPE is turned into
 * a DimensionType.
 */
using System.Xml;
using System.Xml.Linq;
using Infragistics.Olap.Core;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class DimensionXmlTypeSerializer : IXmlTypeSerializer<Dimension>
	{
		public Dimension Deserialize(XNode node)
		{
			if (node.NodeType != XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			string name = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string uname = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_UNIQUE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string caption = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_CAPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string description = SerializerUtils.GetText(root.Element(XName.Get("DESCRIPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string type = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_TYPE", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// DIMENSION_TYPE must hold an integer or int.Parse throws; the cast does not check the
			// value, so a number with no DimensionType member is kept as it is, e.g. 99 stays
			// (DimensionType)99.
			DimensionType dimensionType = (DimensionType)int.Parse(type);
			string defaultHierachy = SerializerUtils.GetText(root.Element(XName.Get("DEFAULT_HIERARCHY", "urn:schemas-microsoft-com:xml-analysis:rowset")));

			return new Dimension
			{
				Name = name,
				UniqueName = uname,
				Caption = caption,
				Description = description,
				DimensionType = dimensionType,
				DefaultHierarchy = defaultHierachy
			};
		}
	}
}
