/*
 * Reads one row of an XMLA measure group dimensions schema rowset into a MeasureGroupDimension,
 * which pairs a dimension with a measure group within a cube and catalog. Text columns are copied,
 * the two cardinality columns are mapped to CardinalityType, and the visibility and fact-dimension
 * flags are read as booleans through SerializerUtils.
 */
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class MeasureGroupDimensionXmlTypeSerializer : IXmlTypeSerializer<MeasureGroupDimension>
	{
		public MeasureGroupDimension Deserialize(XNode node)
		{
			if (node.NodeType != System.Xml.XmlNodeType.Element)
				return null;

			XElement root = (XElement)node;

			string catalogName = SerializerUtils.GetText(root.Element(XName.Get("CATALOG_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string cubeName = SerializerUtils.GetText(root.Element(XName.Get("CUBE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string measureGroupName = SerializerUtils.GetText(root.Element(XName.Get("MEASUREGROUP_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string dimensionUName = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_UNIQUE_NAME", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string measureGroupCardinality = SerializerUtils.GetText(root.Element(XName.Get("MEASUREGROUP_CARDINALITY", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// Only the exact text "ONE" gives CardinalityType.One; anything else, such as "MANY",
			// "one" or null, gives Many.
			CardinalityType mgCardinalityType = measureGroupCardinality == "ONE" ? CardinalityType.One : CardinalityType.Many;
			string dimensionCardinality = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_CARDINALITY", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// Dimension cardinality follows the same rule, so both values fall to Many whenever
			// the text is not exactly "ONE".
			CardinalityType dCardinalityType = dimensionCardinality == "ONE" ? CardinalityType.One : CardinalityType.Many;
			bool isDimensionVisible = SerializerUtils.GetBoolean(root.Element(XName.Get("DIMENSION_IS_VISIBLE", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			bool isFactDimension = SerializerUtils.GetBoolean(root.Element(XName.Get("DIMENSION_IS_FACT_DIMENSION", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			// DIMENSION_PATH and DIMENSION_GRANULARITY are kept as raw text and not parsed.
			string dimensionPath = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_PATH", "urn:schemas-microsoft-com:xml-analysis:rowset")));
			string dimensionGranularity = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_GRANULARITY", "urn:schemas-microsoft-com:xml-analysis:rowset")));

			return new MeasureGroupDimension
			{
				CatalogName = catalogName,
				CubeName = cubeName,
				MeasureGroupName = measureGroupName,
				DimensionUniqueName = dimensionUName,
				MeasureGroupCardinality = mgCardinalityType,
				DimensionCardinality = dCardinalityType,
				IsDimensionVisible = isDimensionVisible,
				IsFactDimension = isFactDimension,
				DimensionPath = dimensionPath,
				DimensionGranularity = dimensionGranularity
			};
		}
	}
}
