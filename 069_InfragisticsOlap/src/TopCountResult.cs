/*
 * Exposes a TopCountCache as an aggregation result whose Value is the most frequent item counted
 * so far.
 */
using System;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents computed aggregation result.
    /// </summary>
    /// <typeparam name="T">Type of calculated aggregation.</typeparam>
    public class TopCountResult<T> : IAggregationResult<T, TopCountCache<T>>
    {
        #region Members

        TopCountCache<T> _cache;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes new instance of <see cref="TopCountResult{T}"/> object.
        /// </summary>
        public TopCountResult()
        {
            // Each result owns a fresh, empty cache; items are counted through the object returned
            // by Cache.
            _cache = new TopCountCache<T>();
        }

        #endregion

        #region Methods

        #region Public

        public TopCountCache<T> Cache
        {
            get { return _cache; }
        }

        #endregion

        #region IAggregationResult<T,TopCountCache<T>> Members

        public T Value 
        {
            // Recomputed on every read by scanning the counts, so reading before any item has been
            // counted throws InvalidOperationException from TopItem.
            get { return Cache.TopItem; }
            set { throw new NotImplementedException(); }
        }

        #endregion

        #endregion

        #region explicit implementation

        object IAggregationResult.Value 
        {
            get { return Value;  }
        }

        object IAggregationResult.Cache 
        {
            // Returns the same cache object as the typed Cache property, boxed only as an object
            // reference.
            get { return _cache; }
        }

        #endregion
    }
}
