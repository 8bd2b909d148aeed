/*
 * Reads an Axis element of an XMLA multidimensional dataset. The name attribute becomes the axis
 * name, and the Tuple children of its Tuples element are read through ArraySerializer with
 * TupleXmlTypeSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Infragistics.Olap.Core;
using Infragistics.Olap.Core.Data;
using Tuple = Infragistics.Olap.Core.Data.Tuple;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class AxisXmlTypeSerializer : IXmlTypeSerializer<Axis>
	{
		public Axis Deserialize(XNode node)
		{
			if (node.NodeType != XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			var axisName = SerializerUtils.GetText(root.Attribute(XName.Get("name")));

			// The Tuples child is required; if it is absent, the null element reaches
			// ArraySerializer and the call to Elements throws.
			XElement xmlTuples = root.Element(XName.Get("Tuples", "urn:schemas-microsoft-com:xml-analysis:mddataset"));

			var arraySerializer = new ArraySerializer();
			List<Tuple> tuples = arraySerializer.Deserialize<Tuple>(xmlTuples,
				XName.Get("Tuple", "urn:schemas-microsoft-com:xml-analysis:mddataset"), new TupleXmlTypeSerializer());

			// Depth is the member count of the first tuple, e.g. tuples of (year, product) give 2,
			// and an axis with no tuples has depth 0; later tuples are not checked.
			int axisDepth = 0;
			if (tuples.Count > 0)
				axisDepth = tuples[0].Members.Count;

			Axis axis = new Axis(tuples, axisDepth)
			{
				Name = axisName
			};

			return axis;
		}
	}
}
