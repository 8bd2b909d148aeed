/*
 * Computes the maximum of a column for the five non-nullable numeric types, with every class
 * following one pattern. The batch Evaluate reads each item through the aggregateable, unboxes it
 * to the exact element type and folds it with Math.Max, starting from the type's MinValue. It
 * returns a fresh SingleResult. The single-value Evaluate keeps a running maximum: it starts a new
 * SingleResult when there is none, and otherwise overwrites and returns the same result object.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Infragistics.Olap
{
    /// <summary>
    /// Performs an Int16 Max Aggregation
    /// </summary>
    public class Int16MaxAggregator : Aggregator<short>
    {
        #region Methods

        /// <summary>
        /// oldResult is not consulted here; the result covers only items. With no items the loop
        /// never runs and the result is Int16.MinValue, so an empty list yields -32768.
        /// </summary>
        public override IAggregationResult<short, short> Evaluate(IAggregationResult<short, short> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            short max = Int16.MinValue;
            foreach (object instance in items)
            {
                // Unboxing requires the boxed value to be exactly short: a boxed int throws
                // InvalidCastException and a null throws NullReferenceException.
                short value = (short)aggregateable.GetValue(instance);
                max = Math.Max(max, value);
            }
            return new SingleResult<short>(max);
        }

        #endregion

        #region IAggregator<short,short> Members

        /// <summary>
        /// Mutates and returns the caller's result rather than copying it, so anyone holding that
        /// object sees the new maximum. Example: a result holding 5 given 9 becomes 9 and the same
        /// instance is returned; given 3 it stays 5.
        /// </summary>
        public override IAggregationResult<short, short> Evaluate(IAggregationResult<short, short> oldResult, short value)
        {
            if (oldResult == null)
                return new SingleResult<short>(value);
            oldResult.Value = Math.Max(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }

    /// <summary>
    /// Performs an Int32 Max Aggregation
    /// </summary>
    public class Int32MaxAggregator : Aggregator<int>
    {
        #region Methods

        /// <summary>
        /// Same pattern as the Int16 version; item values 4, -2, 7 fold from Int32.MinValue to 4,
        /// 4, 7 and give 7.
        /// </summary>
        public override IAggregationResult<int, int> Evaluate(IAggregationResult<int, int> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            int max = Int32.MinValue;
            foreach (object instance in items)
            {
                int value = (int)aggregateable.GetValue(instance);
                max = Math.Max(max, value);
            }
            return new SingleResult<int>(max);
        }

        #endregion

        #region IAggregator<int,int> Members

        /// <summary>
        /// The first call with a null oldResult seeds the running maximum with value itself, not
        /// with Int32.MinValue.
        /// </summary>
        public override IAggregationResult<int, int> Evaluate(IAggregationResult<int, int> oldResult, int value)
        {
            if (oldResult == null)
                return new SingleResult<int>(value);
            oldResult.Value = Math.Max(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }

    /// <summary>
    /// Performs an Int64 Max Aggregation
    /// </summary>
    public class Int64MaxAggregator : Aggregator<long>
    {
        #region Methods

        /// <summary>
        /// Values must be boxed longs; an int-typed column fails the unboxing cast even though its
        /// values would fit.
        /// </summary>
        public override IAggregationResult<long, long> Evaluate(IAggregationResult<long, long> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            long max = Int64.MinValue;
            foreach (object instance in items)
            {
                long value = (long)aggregateable.GetValue(instance);
                max = Math.Max(max, value);
            }
            return new SingleResult<long>(max);
        }

        #endregion

        #region IAggregator<long,long> Members

        public override IAggregationResult<long, long> Evaluate(IAggregationResult<long, long> oldResult, long value)
        {
            if (oldResult == null)
                return new SingleResult<long>(value);
            oldResult.Value = Math.Max(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }

    /// <summary>
    /// Performs a Double Max Aggregation
    /// </summary>
    public class DoubleMaxAggregator : Aggregator<double>
    {
        #region Methods

        /// <summary>
        /// Math.Max(double) returns NaN when either argument is NaN, so a single NaN item makes the
        /// whole result NaN.
        /// </summary>
        public override IAggregationResult<double, double> Evaluate(IAggregationResult<double, double> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            double max = Double.MinValue;
            foreach (object instance in items)
            {
                double value = (double)aggregateable.GetValue(instance);
                max = Math.Max(max, value);
            }
            return new SingleResult<double>(max);
        }

        #endregion

        #region IAggregator<double,double> Members

        /// <summary>
        /// NaN propagates here too: once the running value is NaN, every later call keeps it NaN.
        /// </summary>
        public override IAggregationResult<double, double> Evaluate(IAggregationResult<double, double> oldResult, double value)
        {
            if (oldResult == null)
                return new SingleResult<double>(value);
            oldResult.Value = Math.Max(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }

    /// <summary>
    /// Performs a Decimal Max Aggregation
    /// </summary>
    public class DecimalMaxAggregator : Aggregator<decimal>
    {
        #region Methods

        /// <summary>
        /// Decimal comparison is exact; with no items the result is Decimal.MinValue.
        /// </summary>
        public override IAggregationResult<decimal, decimal> Evaluate(IAggregationResult<decimal, decimal> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            decimal max = Decimal.MinValue;
            foreach (object instance in items)
            {
                decimal value = (decimal)aggregateable.GetValue(instance);
                max = Math.Max(max, value);
            }
            return new SingleResult<decimal>(max);
        }

        #endregion

        #region IAggregator<decimal,decimal> Members

        public override IAggregationResult<decimal, decimal> Evaluate(IAggregationResult<decimal, decimal> oldResult, decimal value)
        {
            if (oldResult == null)
                return new SingleResult<decimal>(value);
            oldResult.Value = Math.Max(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }

    /// <summary>
    /// Performs a Float Max Aggregation
    /// </summary>
    public class FloatMaxAggregator : Aggregator<float>
    {
        #region Methods

        /// <summary>
        /// Items must be boxed float (Single); boxed double values fail the cast. Math.Max(float)
        /// also propagates NaN.
        /// </summary>
        public override IAggregationResult<float, float> Evaluate(IAggregationResult<float, float> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            float max = Single.MinValue;
            foreach (object instance in items)
            {
                float value = (float)aggregateable.GetValue(instance);
                max = Math.Max(max, value);
            }
            return new SingleResult<float>(max);
        }

        #endregion

        #region IAggregator<float,float> Members

        /// <summary>
        /// Same in-place update as the other types; the returned object is oldResult whenever one
        /// was passed.
        /// </summary>
        public override IAggregationResult<float, float> Evaluate(IAggregationResult<float, float> oldResult, float value)
        {
            if (oldResult == null)
                return new SingleResult<float>(value);
            oldResult.Value = Math.Max(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }
}
