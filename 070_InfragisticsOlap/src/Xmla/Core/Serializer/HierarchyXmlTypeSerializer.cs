/*
 * Reads one row of an XMLA hierarchies schema rowset into a Hierarchy. Eight columns are copied as
 * text, among them the default and all-member names, the owning dimension and the display folder,
 * and HIERARCHY_ORIGIN is turned into a HierarchyOrigin.
 */
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class HierarchyXmlTypeSerializer : IXmlTypeSerializer<Hierarchy>
	{
		public Hierarchy Deserialize(XNode node)
		{
			if (node.NodeType != System.Xml.XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			string name = SerializerUtils.GetText(root.Element(XName.Get("HIERARCHY_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string uname = SerializerUtils.GetText(root.Element(XName.Get("HIERARCHY_UNIQUE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string caption = SerializerUtils.GetText(root.Element(XName.Get("HIERARCHY_CAPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string description = SerializerUtils.GetText(root.Element(XName.Get("DESCRIPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string defaultMember = SerializerUtils.GetText(root.Element(XName.Get("DEFAULT_MEMBER", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string allMember = SerializerUtils.GetText(root.Element(XName.Get("ALL_MEMBER", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string dimensionUniqueName = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_UNIQUE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string hierarchyDisplayFolder = SerializerUtils.GetText(root.Element(XName.Get("HIERARCHY_DISPLAY_FOLDER", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string hierarchyOrigin = SerializerUtils.GetText(root.Element(XName.Get("HIERARCHY_ORIGIN", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// HIERARCHY_ORIGIN is optional: null text gives HierarchyOrigin.None, and any other
			// text must parse as an integer, which is cast without a range check, e.g. "2" becomes
			// (HierarchyOrigin)2. An empty string is not treated like null and makes int.Parse
			// throw.
			HierarchyOrigin outHierarhyOrigin = hierarchyOrigin == null ? HierarchyOrigin.None : (HierarchyOrigin)int.Parse(hierarchyOrigin);

			return new Hierarchy
			{
				Name = name,
				UniqueName = uname,
				Caption = caption,
				Description = description,
				DefaultMember = defaultMember,
				AllMember = allMember,
				DimensionUniqueName = dimensionUniqueName,
				HierarchyDisplayFolder = hierarchyDisplayFolder,
				HierarchyOrigin = outHierarhyOrigin
			};
		}
	}
}
