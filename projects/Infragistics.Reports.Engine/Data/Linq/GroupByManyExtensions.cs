/*
 * Builds a tree of group contexts by recursing over the key selectors: the first key groups the
 * query, and each group's records are grouped again by the remaining keys. Only the top call
 * applies the having filter and the sorting, since the recursive calls pass null for both.
 */
namespace Infragistics.Reports.Engine.Data.Linq
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Groups records by several keys, one level per key, keeping the groups the having expression accepts, in the order
    /// of the sort expressions (both over a group). Under the last level each group holds one group without a value
    /// whose records are the group's records.
    /// </summary>
    internal static class GroupByManyExtensions
    {
        internal static IEnumerable<GroupByDataContext> GroupByMany<T>(
            this IQueryable<T> query,
            Expression<Func<IGrouping<object, T>, bool>> havingExpression,
            IEnumerable<SortExpressionHelper> sortExpressionHelpers,
            params Expression<Func<T, object>>[] groupByProperties)
        {
            // This is the end of the recursion. With no keys left, the records form one context
            // whose Value stays unset. An empty query still yields this context, with Count 0.
            if (groupByProperties.Length == 0)
            {
                var records = query.ToList();
                return new[] { new GroupByDataContext { Records = records, Count = records.Count, FirstItem = records.FirstOrDefault(), ItemType = typeof(T) } };
            }

            var groups = query.GroupBy(groupByProperties[0]);
            if (havingExpression != null)
            {
                groups = groups.Where(havingExpression);
            }

            IOrderedQueryable<IGrouping<object, T>> ordered = null;
            foreach (var sort in sortExpressionHelpers ?? Enumerable.Empty<SortExpressionHelper>())
            {
                var lambda = (LambdaExpression)sort.SortExpression;
                // Rebuilds the sort lambda with its body converted to object, so a value-type key
                // such as an int is boxed to fit the object-returning key selector.
                var key = Expression.Lambda<Func<IGrouping<object, T>, object>>(Expression.Convert(lambda.Body, typeof(object)), lambda.Parameters[0]);
                // The first sort orders the groups and each later sort breaks ties. With no sorts,
                // the grouped order is kept.
                ordered = ordered == null
                    ? (sort.IsDescending ? groups.OrderByDescending(key) : groups.OrderBy(key))
                    : (sort.IsDescending ? ordered.ThenByDescending(key) : ordered.ThenBy(key));
            }

            var rest = groupByProperties.Skip(1).ToArray();
            // ToList runs the query before each group is regrouped in memory.
            return (ordered ?? groups).ToList().Select(group =>
            {
                var records = group.ToList();
                return new GroupByDataContext
                {
                    Records = records,
                    Value = group.Key,
                    Count = records.Count,
                    FirstItem = records.FirstOrDefault(),
                    ItemType = typeof(T),
                    Subgroups = records.AsQueryable().GroupByMany(null, null, rest).ToList()
                };
            }).ToList();
        }
    }
}
