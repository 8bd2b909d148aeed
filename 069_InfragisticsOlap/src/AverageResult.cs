/*
 * Holds an average as a nullable decimal together with the AverageValue<T> cache it was computed
 * from. It also exposes both as plain objects through the non-generic IAggregationResult view.
 */
using System;

namespace Infragistics.Olap
{
    /// <summary>
    /// Stores the result of an averate aggregation.
    /// </summary>
    /// <typeparam name="T">Type of calculated aggregation.</typeparam>
    public class AverageResult<T> : IAggregationResult<decimal?,AverageValue<T>>
    {
        public AverageResult(decimal? value, AverageValue<T> chache)
        {
            Value = value;
            Cache = chache;
        }

        #region IAggregationResult<decimal?,AverageValue<T>> Members

        public decimal? Value
        {
            get;
            set;
        }

        public AverageValue<T> Cache
        {
            get;
            set;
        }

        #endregion
        #region explicit implementation

        /// <summary>
        /// The explicit non-generic members box the values; a null Value comes back as a null
        /// object reference.
        /// </summary>
        object IAggregationResult.Value
        {
            get { return Value; }
        }

        object IAggregationResult.Cache
        {
            get { return Cache; }
        }


        #endregion
    }
}
