/*
 * Generic contract for a group member that holds header, detail and footer lists and a child
 * member, with refilling, marking the child as visited and an emptiness check.
 */
namespace Infragistics.Reports.Engine
{
    using System.Collections.Generic;

    using Infragistics.Reports;

    internal interface IPendingMember<T>
    {
        void Refill();

        IList<T> Headers { get; }

        Group Group { get; }

        IPendingMember<T> Child { get; }

        IList<T> Details { get; }

        IList<T> Footers { get; }

        void MarkChildAsVisited();

        bool AreMembersEmpty { get; }
    }
}
