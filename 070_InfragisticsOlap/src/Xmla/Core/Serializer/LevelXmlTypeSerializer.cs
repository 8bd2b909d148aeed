/*
 * Reads one row of an XMLA levels schema rowset into a Level. The names, caption, description,
 * owning dimension and hierarchy, and ordering property are copied as text, while LEVEL_NUMBER,
 * LEVEL_CARDINALITY and LEVEL_ORIGIN are parsed as integers.
 */
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class LevelXmlTypeSerializer : IXmlTypeSerializer<Level>
	{
		public Level Deserialize(XNode node)
		{
			if (node.NodeType != System.Xml.XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			string name = SerializerUtils.GetText(root.Element(XName.Get("LEVEL_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string uname = SerializerUtils.GetText(root.Element(XName.Get("LEVEL_UNIQUE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string caption = SerializerUtils.GetText(root.Element(XName.Get("LEVEL_CAPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string description = SerializerUtils.GetText(root.Element(XName.Get("DESCRIPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string dimensionUName = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_UNIQUE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string hierarchyUName = SerializerUtils.GetText(root.Element(XName.Get("HIERARCHY_UNIQUE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// LEVEL_NUMBER becomes Depth and LEVEL_CARDINALITY becomes MembersCount.
			string depth = SerializerUtils.GetText(root.Element(XName.Get("LEVEL_NUMBER", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string membersCount = SerializerUtils.GetText(root.Element(XName.Get("LEVEL_CARDINALITY", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string type = SerializerUtils.GetText(root.Element(XName.Get("LEVEL_ORIGIN", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string levelOrderingProperty = SerializerUtils.GetText(root.Element(XName.Get("LEVEL_ORDERING_PROPERTY", "urn:schemas-microsoft-com:xml-analysis:rowset")));

			// Depth and MembersCount are required integers, so null or non-numeric text throws;
			// LEVEL_ORIGIN is optional, with null or empty text giving 0, e.g. "" gives 0 and "1"
			// gives 1.
			return new Level
			{
				Name = name,
				UniqueName = uname,
				Caption = caption,
				Description = description,
				DimensionUniqueName = dimensionUName,
				HierarchyUniqueName = hierarchyUName,
				Depth = int.Parse(depth),
				MembersCount = int.Parse(membersCount),
				LevelOrigin = string.IsNullOrEmpty(type) ? 0 : int.Parse(type),
				LevelOrderingProperty = levelOrderingProperty
			};
		}
	}
}
