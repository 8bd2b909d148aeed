/*
 * Contracts for paged queries, which take a filter, sorting, last reference and limit, and for
 * results that return their records as a list.
 */
using System.Linq.Expressions;

namespace CALTADEX.Data
{
    public interface IPagedRequest
    {
        void SetFilter(Filter Filter);
        void SetSorting(Sorting Sorting);
        void SetLastRef(DataRef LastRef);
        void SetLimit(int Limit);
    }

    public interface IRecords
    {
        System.Collections.IList GetRecords();
    }
}
