/*
 * Reads one row of an XMLA catalogs schema rowset into a Catalog. Only CATALOG_NAME and
 * DESCRIPTION are read, and the name fills Name, Caption and UniqueName alike.
 */
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class DatabaseXmlTypeSerializer : IXmlTypeSerializer<Catalog>
	{
		public Catalog Deserialize(XNode node)
		{
			if (node.NodeType != System.Xml.XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			string name = SerializerUtils.GetText(root.Element(XName.Get("CATALOG_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string description = SerializerUtils.GetText(root.Element(XName.Get("DESCRIPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));

			return new Catalog
			{
				Name = name,
				Caption = name,
				UniqueName = name,
				Description = description
			};
		}
	}
}
