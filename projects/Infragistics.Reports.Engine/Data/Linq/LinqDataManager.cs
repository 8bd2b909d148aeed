/*
 * Translates report expression trees into LINQ expressions over an in-memory sequence of T and
 * applies them. Filters become chained Where calls, group-by properties and group filters go to
 * GroupByContext, and sort requirements become an OrderBy/ThenBy chain. SetItemsSource must run
 * before any Process method, because each of them reads _itemsSource. ProcessFilters replaces that
 * source with the filtered query, so grouping or sorting done afterward sees only the filtered
 * items. The expression evaluator is taken from the service model the first time a translation is
 * needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Infragistics.Reports.Engine.Data.Linq
{
    /// <summary>
    /// Lets callers drive filtering, grouping and sorting without knowing the element type.
    /// </summary>
    internal abstract class LinqDataManagerBase
    {
        public abstract IQueryable ProcessFilters( IEnumerable<Expressions.Expression> filters );

        public abstract IEnumerable<IGroupItem> ProcessGroupBy( IEnumerable<Expressions.Expression> groupByProperties, IEnumerable<Expressions.Expression> groupByFilters, IEnumerable<ISortDataRequirement> sortDataRequirements );

        public abstract IQueryable ProcessSort( IEnumerable<ISortDataRequirement> sortProperties );
    }

    internal class LinqDataManager<T> : LinqDataManagerBase
    {
        readonly IServiceModelManager _serviceModel;
        /// <summary>
        /// The current query; it is narrowed by ProcessFilters and read by the other Process
        /// methods.
        /// </summary>
        IQueryable<T> _itemsSource;
        Expressions.IExpressionEvaluator _evaluator;

        public LinqDataManager( IServiceModelManager serviceModel )
        {
            _serviceModel = serviceModel;
        }

        public void SetItemsSource( IEnumerable<T> itemsSource )
        {
            _itemsSource = itemsSource.AsQueryable();
        }

        public override IQueryable ProcessFilters( IEnumerable<Expressions.Expression> filters )
        {
            // Select is lazy, so each filter is translated as the foreach reaches it.
            var linqFilters = filters.Select( filterAst => GenerateLinqExpression( filterAst, false ) );

            foreach ( var linqFilter in linqFilters )
            {
                // The translated filter must be an Expression<Func<T, bool>>, or the cast throws.
                // Each filter adds another Where, so the filters combine as AND.
                _itemsSource = _itemsSource.Where( (Expression<Func<T, bool>>)linqFilter );
            }

            return _itemsSource;
        }

        public override IEnumerable<IGroupItem> ProcessGroupBy( IEnumerable<Expressions.Expression> groupByProperties, IEnumerable<Expressions.Expression> groupByFilters, IEnumerable<ISortDataRequirement> sortDataRequirements )
        {
            var groupExpressionList = new List<Expression<Func<T, object>>>();

            var groupByFiltersArray = groupByFilters.ToArray();

            foreach ( var groupByProperty in groupByProperties )
            {
                // A group property that does not translate to a lambda is left out of the
                // grouping.
                var lambdaExpression = GenerateLinqExpression( groupByProperty, false ) as LambdaExpression;

                if ( lambdaExpression != null )
                {
                    // Boxes the key to object so keys of different types fit one list; an int key
                    // becomes an object.
                    var innerExpressionConvert = Expression.Convert( lambdaExpression.Body, typeof( object ) );
                    var convertedExpression = Expression.Lambda<Func<T, object>>( innerExpressionConvert, lambdaExpression.Parameters );

                    groupExpressionList.Add( convertedExpression );
                }
            }

            // Sort expressions here are generated with isOverGrouping true, unlike in ProcessSort.
            var sortExpressionList = GetSortExpressionHelperList( sortDataRequirements, true );

            if ( groupByFilters != null && groupByFiltersArray.Any() )
            {
                Expressions.Expression overGroupingLogicTree = null;

                // Folds the filters from last to first into a right-nested AND. For [A, B, C]: the
                // tree starts as C, then becomes And(B, C), then And(A, And(B, C)), which keeps
                // the original left-to-right order with short-circuiting.
                foreach ( var arrayElement in groupByFiltersArray.Reverse() )
                {
                    if ( overGroupingLogicTree == null )
                    {
                        overGroupingLogicTree = arrayElement;
                    }
                    else
                    {
                        Expressions.AndExpression andExpression = new Expressions.AndExpression()
                        {
                            LeftOperand = arrayElement,
                            RightOperand = overGroupingLogicTree,
                            ShortCircuit = true,
                            ResultType = Expressions.ReflectionType.GetBoolType()
                        };

                        overGroupingLogicTree = andExpression;
                    }
                }
                // The evaluator must return a lambda over IGrouping<object, T> that yields object;
                // any other shape makes this null, and the next step then throws.
                var linqOverGroupExpression = GenerateLinqExpression( overGroupingLogicTree, true ) as Expression<Func<IGrouping<object, T>, object>>;

                //the final convert is necessary: all group by expressions are obj.
                var convertedOverGroupExpression = Expression.Lambda( Expression.Convert( linqOverGroupExpression.Body, typeof( Boolean ) ),
                                                                           linqOverGroupExpression.Parameters.ToArray() ) as Expression<Func<IGrouping<object, T>, bool>>;

                return GroupByContext.Group<T>( _itemsSource, groupExpressionList, convertedOverGroupExpression, sortExpressionList );
            }
            else
            {
                return GroupByContext.Group<T>( _itemsSource, groupExpressionList, null, sortExpressionList );
            }
        }

        /// <summary>
        /// Sorts the current items without storing the sorted query back into _itemsSource.
        /// </summary>
        public override IQueryable ProcessSort( IEnumerable<ISortDataRequirement> sortDataRequirementsList )
        {
            return SortContext.Sort<T>( _itemsSource, GetSortExpressionHelperList( sortDataRequirementsList, false ) );
        }

        #region Helpers

        Expression GenerateLinqExpression( Expressions.Expression expression, bool isOverGrouping )
        {
            // Passes both the element type and the grouping type, and the flag tells the evaluator
            // which of the two applies.
            return this.Evaluator.GenerateLinqExpression( expression, ( (IQueryable)_itemsSource ).ElementType, typeof( IGrouping<object, T> ), isOverGrouping );
        }

        Expressions.IExpressionEvaluator Evaluator
        {
            get
            {
                // Resolved once and reused for every later translation.
                return this._evaluator = this._evaluator ?? _serviceModel.GetService<Expressions.IExpressionEvaluator, LinqDataManagerBase>();
            }
        }

        /// <summary>
        /// ToList makes every sort expression be generated now, only once.
        /// </summary>
        IEnumerable<SortExpressionHelper> GetSortExpressionHelperList( IEnumerable<ISortDataRequirement> sortDataRequirements, bool isOverGrouping )
        {
            return sortDataRequirements.Select( sortExpression => new SortExpressionHelper()
            {
                SortExpression = GenerateLinqExpression( sortExpression.Expression, isOverGrouping ),
                IsDescending = sortExpression.IsDesc
            } ).ToList();
        }
        #endregion //Helpers
    }

    internal class SortExpressionHelper
    {
        internal Expression SortExpression { get; set; }
        internal bool IsDescending { get; set; }
    }

    /// <summary>
    /// The first helper becomes OrderBy or OrderByDescending and each later one becomes ThenBy or
    /// ThenByDescending. [Name ascending, Age descending] gives
    /// OrderBy(Name).ThenByDescending(Age). An empty list returns the query unsorted.
    /// </summary>
    internal static class SortContext
    {
        public static IQueryable<T> Sort<T>( IQueryable<T> query, IEnumerable<SortExpressionHelper> sortProperties )
        {
            var sortPropertiesArray = sortProperties.FirstOrDefault();
            IOrderedQueryable<T> orderedQuery = null;

            if ( sortPropertiesArray != null )
            {
                var funcExpression = BuildAccessor<T>( sortPropertiesArray.SortExpression );
                orderedQuery = sortPropertiesArray.IsDescending ? query.OrderByDescending( funcExpression ) : query.OrderBy( funcExpression );

                foreach ( var item in sortProperties.Skip( 1 ) )
                {
                    funcExpression = BuildAccessor<T>( item.SortExpression );
                    orderedQuery = item.IsDescending ? orderedQuery.ThenByDescending( funcExpression ) : orderedQuery.ThenBy( funcExpression );
                }
            }
            return orderedQuery ?? query;
        }

        /// <summary>
        /// The expression must be a LambdaExpression with at least one parameter. Its body is boxed
        /// to object so every key fits Func&lt;T, object&gt;, and only the first parameter is kept.
        /// </summary>
        private static Expression<Func<T, object>> BuildAccessor<T>( Expression typedExpression )
        {
            var lambdaExpression = (LambdaExpression)typedExpression;

            return Expression.Lambda<Func<T, object>>( Expression.Convert( lambdaExpression.Body, typeof( object ) ), lambdaExpression.Parameters[ 0 ] );
        }
    }
}
