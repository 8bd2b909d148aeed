/*
 * Builds a list from an element's direct children that have one qualified name, handing each to an
 * IXmlTypeSerializer in document order; when no child matches, the list is empty.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class ArraySerializer
	{
		public List<T> Deserialize<T>(XElement element, XName rowElementName, IXmlTypeSerializer<T> serializer)
		{
			var list = new List<T>();
			foreach (var row in element.Elements(rowElementName))
			{
				list.Add(serializer.Deserialize(row));
			}
			return list;
		}
	}
}
