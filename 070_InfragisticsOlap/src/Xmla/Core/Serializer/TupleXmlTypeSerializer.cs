/*
 * Reads a Tuple element of an XMLA multidimensional dataset into a Tuple whose members come from
 * its Member children, read in order by AxisMemberXmlTypeSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;
using Tuple = Infragistics.Olap.Core.Data.Tuple;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class TupleXmlTypeSerializer : IXmlTypeSerializer<Tuple>
	{
		public Tuple Deserialize(XNode node)
		{
			if (node.NodeType != System.Xml.XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			var arraySerializer = new ArraySerializer();
			List<AxisMember> members = arraySerializer.Deserialize(root,
				XName.Get("Member", "urn:schemas-microsoft-com:xml-analysis:mddataset"), new AxisMemberXmlTypeSerializer());

			Tuple tuple = new Tuple(members);
			// Each member gets its Position back-reference only after the Tuple exists, since the
			// Tuple is built from the finished member list.
			foreach(AxisMember member in members)
				member.Position = tuple;

			return tuple;
		}
	}
}
