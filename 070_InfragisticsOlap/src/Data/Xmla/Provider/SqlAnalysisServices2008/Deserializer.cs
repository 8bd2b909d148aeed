/*
 * Turns the Axes and CellData parts of an XMLA multidimensional result into the provider's object
 * model. GetAxes walks Axes, then each Axis, its Tuples, each Tuple and each Member, building one
 * object per element, while GetCellData walks CellData down to its Cell elements. Structural
 * elements are matched in the mddataset namespace, but member and cell properties take every child
 * element by local name. The sequences are lazy LINQ projections, so elements are read and
 * ordinals parsed only when a caller enumerates them, and each enumeration builds new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Olap.Xmla;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public static class Deserializer
    {
        public const string XmlaNamespace = "urn:schemas-microsoft-com:xml-analysis";
        public const string XmlaNamespaceRowSet = "urn:schemas-microsoft-com:xml-analysis:rowset";
        public const string XmlaNamespaceDataSet = "urn:schemas-microsoft-com:xml-analysis:mddataset";

        public static Axes GetAxes(XContainer xml)
        {
            // A missing Axes element gives null here, and DeserializeAxes throws
            // NullElementException at once, because its check runs before the lazy query is built.
            return new Axes(DeserializeAxes(xml.Element(XName.Get("Axes", XmlaNamespaceDataSet))));
        }

        public static CellData GetCellData(XContainer xml)
        {
            return new CellData(DeserializeCells(xml.Element(XName.Get("CellData", XmlaNamespaceDataSet))));
        }

        static IEnumerable<Axis> DeserializeAxes(XContainer element)
        {
            if (element == null)
            {
                throw new NullElementException();
            }
            // Only this null check runs eagerly; DeserializeAxis is called per Axis during
            // enumeration, and a missing name attribute casts to a null Name.
            return element.Elements(XName.Get("Axis", XmlaNamespaceDataSet)).Select(
                axis => new Axis((string)axis.Attribute("name"), DeserializeAxis(axis)));
        }

        static IEnumerable<ISetType> DeserializeAxis(XContainer axis)
        {
            if (axis == null)
            {
                throw new NullElementException();
            }
            return axis.Elements(XName.Get("Tuples", XmlaNamespaceDataSet)).Select(
                tuples => (ISetType)new Tuples(DeserializeTuples(tuples)));
        }

        static IEnumerable<Tuple> DeserializeTuples(XContainer tuples)
        {
            if (tuples == null)
            {
                throw new NullElementException();
            }
            return tuples.Elements(XName.Get("Tuple", XmlaNamespaceDataSet)).Select(
                tuple => new Tuple(DeserializeTuple(tuple)));
        }

        static IEnumerable<Member> DeserializeTuple(XContainer tuple)
        {
            if (tuple == null)
            {
                throw new NullElementException();
            }
            return tuple.Elements(XName.Get("Member", XmlaNamespaceDataSet)).Select(
                member => new Member((string)member.Attribute("Hierarchy"), DeserializeMember(member)));
        }

        static IEnumerable<XmlaProperty> DeserializeMember(XContainer member)
        {
            if (member == null)
            {
                throw new NullElementException();
            }
            // Each child element becomes a property whatever its namespace, named by local name
            // with its text value; for example a UName child gives the property name UName.
            return member.Elements().Select(
                    property => new XmlaProperty(property.Name.LocalName, property.Value));
        }

        static IEnumerable<Cell> DeserializeCells(XContainer element)
        {
            if (element == null)
            {
                throw new NullElementException();
            }
            // The int cast throws if a CellOrdinal attribute is missing or not numeric, and it
            // does so only when that cell is enumerated.
            return element.Elements(XName.Get("Cell", XmlaNamespaceDataSet)).Select(
                cell => new Cell((int)cell.Attribute("CellOrdinal"), DeserializeCell(cell)));
        }

        static IEnumerable<XmlaProperty> DeserializeCell(XContainer cell)
        {
            if (cell == null)
            {
                throw new NullElementException();
            }
            return cell.Elements().Select(
                    property => new XmlaProperty(property.Name.LocalName, property.Value));
        }
    }
}
