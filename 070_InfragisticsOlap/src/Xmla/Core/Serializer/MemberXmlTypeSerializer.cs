/*
 * Reads one rowset row describing a member into a core Member object. Each field is taken from a
 * child element in the rowset namespace through SerializerUtils.GetText, which yields null for a
 * missing element, and the numeric fields are then parsed with Int32.Parse.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using Infragistics.Olap.Core.Data;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
    class MemberXmlTypeSerializer : IXmlTypeSerializer<Member>
    {
        public Member Deserialize(XNode node)
        {
            // Text, comment and other non-element nodes give null rather than an exception.
            if (node.NodeType != XmlNodeType.Element)
                return null;

            var root = (XElement)node;
            const string NamespaceResponse = "urn:schemas-microsoft-com:xml-analysis:rowset";

            var memberCatalog = SerializerUtils.GetText(root.Element(XName.Get("CATALOG_NAME", NamespaceResponse)));
            var memberCube = SerializerUtils.GetText(root.Element(XName.Get("CUBE_NAME", NamespaceResponse)));
            var memberName = SerializerUtils.GetText(root.Element(XName.Get("MEMBER_NAME", NamespaceResponse)));
            var uniqueName = SerializerUtils.GetText(root.Element(XName.Get("MEMBER_UNIQUE_NAME", NamespaceResponse)));
            // The member type arrives as an integer code and is cast to MemberType without a range
            // check, so an unknown code still yields an enum value.
            var memberType = SerializerUtils.GetText(root.Element(XName.Get("MEMBER_TYPE", NamespaceResponse)));
            var dimensionUniqueName = SerializerUtils.GetText(root.Element(XName.Get("DIMENSION_UNIQUE_NAME", NamespaceResponse)));
            var hierarchyUniqueName = SerializerUtils.GetText(root.Element(XName.Get("HIERARCHY_UNIQUE_NAME", NamespaceResponse)));
            var levelUniqueName = SerializerUtils.GetText(root.Element(XName.Get("LEVEL_UNIQUE_NAME", NamespaceResponse)));
            var levelNumber = SerializerUtils.GetText(root.Element(XName.Get("LEVEL_NUMBER", NamespaceResponse)));
            var memberCaption = SerializerUtils.GetText(root.Element(XName.Get("MEMBER_CAPTION", NamespaceResponse)));
            var description = SerializerUtils.GetText(root.Element(XName.Get("DESCRIPTION", NamespaceResponse)));
            var childrenCardinality = SerializerUtils.GetText(root.Element(XName.Get("CHILDREN_CARDINALITY", NamespaceResponse)));
            var parentName = SerializerUtils.GetText(root.Element(XName.Get("PARENT_UNIQUE_NAME", NamespaceResponse)));
            var scope = SerializerUtils.GetText(root.Element(XName.Get("SCOPE", NamespaceResponse)));
            var parentLevel = SerializerUtils.GetText(root.Element(XName.Get("PARENT_LEVEL", NamespaceResponse)));

            // LEVEL_NUMBER, MEMBER_TYPE and CHILDREN_CARDINALITY must be present and numeric,
            // since a missing one gives null and Int32.Parse throws. SCOPE becomes null only when
            // it is absent, because an empty SCOPE still reaches Int32.Parse, while PARENT_LEVEL
            // falls back to 0 when it is absent or empty. For example, a row with LEVEL_NUMBER 2
            // and no PARENT_LEVEL gives LevelDepth 2 and ParentLevel 0.
            return new Member
                       {
                           CatalogName = memberCatalog,
                           CubeName = memberCube,
                           DimensionUniqueName = dimensionUniqueName,
                           HierarchyUniqueName = hierarchyUniqueName,
                           LevelUniqueName = levelUniqueName,
                           LevelDepth = Int32.Parse(levelNumber),
                           Name = memberName,
                           UniqueName = uniqueName,
                           MemberType = (MemberType)Int32.Parse(memberType),
                           Caption = memberCaption,
                           ChildrenCardinality = Int32.Parse(childrenCardinality),
                           Description = description,
                           ParentUniqueName = parentName,
                           Scope = scope == null ? (int?)null : Int32.Parse(scope),
                           ParentLevel = !String.IsNullOrEmpty(parentLevel) ? Int32.Parse(parentLevel) : 0
                       };
        }
    }
}
