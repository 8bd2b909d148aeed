/*
 * Reads one Member element of an XMLA multidimensional dataset (mddataset namespace) into an
 * AxisMember. The five standard children and the Hierarchy attribute fill typed fields, and every
 * other child is kept in Properties. TupleXmlTypeSerializer calls it for each Member of a Tuple.
 */
using System;
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class AxisMemberXmlTypeSerializer : IXmlTypeSerializer<AxisMember>
	{
		public AxisMember Deserialize(XNode node)
		{
			if (node.NodeType != System.Xml.XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			string uName = SerializerUtils.GetText(root.Element(XName.Get("UName", "urn:schemas-microsoft-com:xml-analysis:mddataset")));
			string lName = SerializerUtils.GetText(root.Element(XName.Get("LName", "urn:schemas-microsoft-com:xml-analysis:mddataset")));
			string caption = SerializerUtils.GetText(root.Element(XName.Get("Caption", "urn:schemas-microsoft-com:xml-analysis:mddataset")));
			string lNum = SerializerUtils.GetText(root.Element(XName.Get("LNum", "urn:schemas-microsoft-com:xml-analysis:mddataset")));
			string displayInfo = SerializerUtils.GetText(root.Element(XName.Get("DisplayInfo", "urn:schemas-microsoft-com:xml-analysis:mddataset")));

			// The Hierarchy attribute is required: Attribute returns null when it is absent, and
			// reading Value then throws.
			string hi = root.Attribute(XName.Get("Hierarchy")).Value;

			// LNum must parse as an integer or int.Parse throws; a null or empty DisplayInfo
			// becomes 0.
			AxisMember member = new AxisMember
			{
				HierarchyUniqueName = hi,
				LevelUniqueName = lName,
				LevelNumber = int.Parse(lNum),
				UniqueName = uName,
				Caption = caption,
				DisplayInfo = string.IsNullOrEmpty(displayInfo) ? 0 : (uint)int.Parse(displayInfo)
			};

			foreach (var child in root.Elements())
			{
				// skip predefined ones
				switch (child.Name.LocalName)
				{
					case "UName":
					case "LName":
					case "Caption":
					case "LNum":
					case "DisplayInfo":
						continue;
				}

				// Any other child is stored under its local name only, so its namespace is
				// dropped, with its text content as the value.
				member.Properties.Add(child.Name.LocalName, child.Value);
			}

			return member;
		}
	}

}
