/*
 * Supplies a no-op aggregator and its result. Both Evaluate overloads ignore their arguments and
 * return one shared EmptyAggregationResult whose Value and Cache are always null.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Olap
{
    public class EmptyAggregator:IAggregator
    {
        public string Identity { get { throw new NotImplementedException(); } } 
        /// <summary>
        /// Shared by every EmptyAggregator; the result has no settable members and always reports
        /// null.
        /// </summary>
        private static EmptyAggregationResult _emptyResult = new EmptyAggregationResult();
        public IAggregationResult Evaluate(IAggregationResult oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            return _emptyResult;
        }
        public IAggregationResult Evaluate(IAggregationResult oldResult, object value)
        {
            return _emptyResult;
        }
    }

    public class EmptyAggregationResult : IAggregationResult
    {
        public object Value
        {
            get { return null; }
        }

        public object Cache 
        { 
            get { return null; }
        }
    }
}
