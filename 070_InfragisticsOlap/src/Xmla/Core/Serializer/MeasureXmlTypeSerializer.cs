/*
 * Reads one row of an XMLA measures schema rowset into a Measure. The name, unique name, caption,
 * description, default format string, measure group name and display folder are copied as text,
 * and MEASURE_AGGREGATOR is turned into an AggregatorType.
 */
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class MeasureXmlTypeSerializer : IXmlTypeSerializer<Measure>
	{
		public Measure Deserialize(XNode node)
		{
			if (node.NodeType != System.Xml.XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			string name = SerializerUtils.GetText(root.Element(XName.Get("MEASURE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string uname = SerializerUtils.GetText(root.Element(XName.Get("MEASURE_UNIQUE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string caption = SerializerUtils.GetText(root.Element(XName.Get("MEASURE_CAPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string description = SerializerUtils.GetText(root.Element(XName.Get("DESCRIPTION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string defaultFormatString = SerializerUtils.GetText(root.Element(XName.Get("DEFAULT_FORMAT_STRING", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// MEASUREGROUP_NAME links the measure to its group by name only; no MeasureGroup
			// object is looked up here.
			string measureGroupName = SerializerUtils.GetText(root.Element(XName.Get("MEASUREGROUP_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string aggregatorType = SerializerUtils.GetText(root.Element(XName.Get("MEASURE_AGGREGATOR", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// MEASURE_AGGREGATOR is required: null or non-integer text makes int.Parse throw, and
			// the cast keeps any number without checking it against AggregatorType, e.g. "42"
			// gives (AggregatorType)42.
			AggregatorType type = (AggregatorType)int.Parse(aggregatorType);
			string measureDisplayFolder = SerializerUtils.GetText(root.Element(XName.Get("MEASURE_DISPLAY_FOLDER", "urn:schemas-microsoft-com:xml-analysis:rowset")));

			return new Measure
			{
				Name = name,
				UniqueName = uname,
				Caption = caption,
				Description = description,
				DefaultFormatString = defaultFormatString,
				MeasureGroupName = measureGroupName,
				AggregatorType = type,
				MeasureDisplayFolder = measureDisplayFolder
			};
		}
	}
}
