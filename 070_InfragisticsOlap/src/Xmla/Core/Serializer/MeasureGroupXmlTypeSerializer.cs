/*
 * Reads one row of an XMLA measure groups schema rowset into a MeasureGroup, copying the catalog
 * name, cube name, group name, caption and description as text. Nothing is parsed, so the only
 * special case is a non-element node, which returns null instead of a MeasureGroup.
 */
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class MeasureGroupXmlTypeSerializer : IXmlTypeSerializer<MeasureGroup>
	{
		public MeasureGroup Deserialize(XNode node)
		{
			if (node.NodeType != System.Xml.XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			string catalogName = SerializerUtils.GetText(root.Element(XName.Get("CATALOG_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string cubeName = SerializerUtils.GetText(root.Element(XName.Get("CUBE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// MEASUREGROUP_NAME fills Name, not a MeasureGroupName property.
			string name = SerializerUtils.GetText(root.Element(XName.Get("MEASUREGROUP_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string caption = SerializerUtils.GetText(root.Element(XName.Get("MEASUREGROUP_CAPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string description = SerializerUtils.GetText(root.Element(XName.Get("DESCRIPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
	
			return new MeasureGroup
			{
				CatalogName = catalogName,
				CubeName = cubeName,
				Name = name,
				Caption = caption,
				Description = description
			};
		}
	}
}
