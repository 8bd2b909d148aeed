using Infragistics.Reports.Engine.Data.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Infragistics.Reports.Engine.Data.Linq
{
    using System;
    using System.Collections;
    using System.Linq;

    /// <summary>
    /// Groups the records data context.
    /// </summary>
    internal static class GroupByContext
    {
        /// <summary>
        /// Groups the query according to the specified criteria.
        /// </summary>
        /// <typeparam name="T">The type of queryable.</typeparam>
        /// <param name="query">The query.</param>
        /// <param name="groupByProperties">The group by properties.</param>
        /// <param name="havingExpression">The having expression.</param>
        /// <param name="sortExpressionHelpers">The sort expression helpers.</param>
        /// <returns>The grouped records.</returns>
        internal static IEnumerable<IGroupItem> Group<T>(
            IQueryable<T> query,
            IList<Expression<Func<T, object>>> groupByProperties,
            Expression<Func<IGrouping<object, T>, bool>> havingExpression,
            IEnumerable<SortExpressionHelper> sortExpressionHelpers)
        {
            // The grouping result is copied into concrete lists so it can be serialized and passed
            // across tiers.
            var groupping = query.GroupByMany(havingExpression, sortExpressionHelpers, groupByProperties.ToArray());

            // should to be serialized for transfering for ex from RC to LC
            var serializableList = new List<IGroupItem>();
            foreach (var group in groupping)
            {
                // Records must be assigned before Subgroups, because the Subgroups setter captures
                // FirstItem from the records and then drops them.
                serializableList.Add(new GroupByDataContext
                {
                    Records = group.Records,
                    Value = group.Value,
                    Count = group.Count,
                    FirstItem = group.FirstItem,
                    ItemType = group.ItemType,
                    Subgroups = group.Subgroups.ToList()
                });
            }           

            return serializableList;
        }
    }
}
