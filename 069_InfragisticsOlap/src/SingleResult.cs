/*
 * Wraps one computed aggregate value for aggregators that keep no extra state, and exposes it as
 * both Value and Cache through the generic and non-generic result interfaces.
 */
using System;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents computed aggregation result.
    /// </summary>
    /// <typeparam name="T">Type of calculated aggregation.</typeparam>
    public class SingleResult<T> : IAggregationResult<T, T>
    {
        #region Members

        /// <summary>
        /// Sole storage: Value and Cache both read this field, so setting Value also changes Cache.
        /// </summary>
        T _value;
        #endregion

        #region Construction

        /// <summary>
        /// Initializes new instance of <see cref="SingleResult{T}"/> object.
        /// </summary>
        /// <param name="value">Calculated value.</param>
        public SingleResult(T value)
        {
            Value = value;
        }

        #endregion

        #region Methods

        #region IAggregationResult<T,TChache> Members

        public T Value 
        {
            get { return _value; }
            // The incremental min and max Evaluate overloads use this setter to update a running
            // result in place.
            set { _value = value; }
        }

        #endregion

        #region IAggregationResult<T,TChache> Members


        public T Cache
        {
            get { return _value; }
        }

        #endregion

        #endregion

        #region explicit implementation

        /// <summary>
        /// Boxes the value for non-generic callers; a nullable holding null boxes to a null
        /// reference.
        /// </summary>
        object IAggregationResult.Value 
        {
            get { return Value;  }
        }

        object IAggregationResult.Cache 
        {
            get { return Cache; }
        }


        #endregion
    }
}
