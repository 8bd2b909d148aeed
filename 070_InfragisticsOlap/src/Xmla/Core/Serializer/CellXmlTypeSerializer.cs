/*
 * Reads a Cell element of an XMLA multidimensional dataset into a Cell. The CellOrdinal attribute
 * is taken as an integer, and the text of each child element goes into Properties under its local
 * name.
 */
using System;
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class CellXmlTypeSerializer : IXmlTypeSerializer<Cell>
	{
		public Cell Deserialize(XNode node)
		{
			if (node.NodeType != System.Xml.XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			// CellOrdinal is required: a missing attribute or non-integer text throws.
			var cellOrdinal = root.Attribute(XName.Get("CellOrdinal")).Value;

			Cell cell = new Cell { CellOrdinal = int.Parse(cellOrdinal) };

			foreach (var child in root.Elements())
				cell.Properties.Add(child.Name.LocalName, child.Value);

			return cell;
		}
	}
}
