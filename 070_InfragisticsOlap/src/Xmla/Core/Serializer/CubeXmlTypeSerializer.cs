/*
 * Reads one row of an XMLA cubes schema rowset (rowset namespace) into a Cube. Text columns are
 * copied as they are, CUBE_TYPE is mapped to a CubeType, and the two update timestamps are read as
 * DateTime values through SerializerUtils.
 */
using System;
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class CubeXmlTypeSerializer : IXmlTypeSerializer<Cube>
	{
		public Cube Deserialize(XNode node)
		{
			if (node.NodeType != System.Xml.XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			string name = SerializerUtils.GetText(root.Element(XName.Get("CUBE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string caption = SerializerUtils.GetText(root.Element(XName.Get("CUBE_CAPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string description = SerializerUtils.GetText(root.Element(XName.Get("DESCRIPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));

			CubeType cubeType;
			string cType = SerializerUtils.GetText(root.Element(XName.Get("CUBE_TYPE", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// Matching is exact and case-sensitive: "CUBE" gives Cube, "DIMENSION" gives
			// Dimension, and any other text, null included, falls to VirtualCube.
			switch (cType)
			{
				case "CUBE":
					cubeType = CubeType.Cube;
					break;
				case "DIMENSION":
					cubeType = CubeType.Dimension;
					break;
				default:
					cubeType = CubeType.VirtualCube;
					break;
			}

			string catalogName = SerializerUtils.GetText(root.Element(XName.Get("CATALOG_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// LAST_DATA_UPDATE fills LastProcessed and LAST_SCHEMA_UPDATE fills LastUpdated.
			DateTime lastProcessed = SerializerUtils.GetDateTime(root.Element(XName.Get("LAST_DATA_UPDATE", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			DateTime lastUpdated = SerializerUtils.GetDateTime(root.Element(XName.Get("LAST_SCHEMA_UPDATE", "urn:schemas-microsoft-com:xml-analysis:rowset")));

			Cube cube = new Cube
			{
				Name = name,
				Caption = caption,
				Description = description,
				CubeType = cubeType,
				CatalogName = catalogName,
				LastProcessed = lastProcessed,
				LastUpdated = lastUpdated
			};

			return cube;
		}
	}
}
