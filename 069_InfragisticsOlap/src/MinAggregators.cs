/*
 * Computes column minimums for Int16, Int32, Int64 and Double, in plain and nullable forms, and
 * for plain Decimal. The non-nullable classes fold every item with Math.Min, starting from the
 * type's MaxValue, and also update a SingleResult in place one value at a time. The nullable
 * classes skip null values and track whether any value was seen. When none was, they return a
 * SingleResult holding null.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Infragistics.Olap
{
    /// <summary>
    /// Performs an Int16 Min Aggregation
    /// </summary>
    public class Int16MinAggregator : Aggregator<short>
    {
        #region Methods

        /// <summary>
        /// Ignores oldResult and starts from Int16.MaxValue, so an empty item set yields 32767.
        /// </summary>
        public override IAggregationResult<short, short> Evaluate(IAggregationResult<short, short> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            short min = Int16.MaxValue;
            foreach (object instance in items)
            {
                // Unboxes to exactly short; null or a differently typed boxed number throws.
                short value = (short)aggregateable.GetValue(instance);
                min = Math.Min(min, value);
            }
            return new SingleResult<short>(min);
        }

        #endregion

        #region IAggregator<short,short> Members

        /// <summary>
        /// Keeps a running minimum across calls: a null oldResult starts from value, and otherwise
        /// oldResult.Value is lowered in place and the same object is returned. Example: 8, then 3,
        /// then 5 gives 8, 3, 3.
        /// </summary>
        public override IAggregationResult<short, short> Evaluate(IAggregationResult<short, short> oldResult, short value)
        {
            if (oldResult == null)
                return new SingleResult<short>(value);
            oldResult.Value = Math.Min(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }

    /// <summary>
    /// Performs a Nullable Int16 Min Aggregation
    /// </summary>
    public class NullableInt16MinAggregator : Aggregator<Int16?>
    {
        #region Methods

        /// <summary>
        /// Example: values 4, null, 2 skip the null and fold 4 then 2, so valueSet is true and the
        /// result is 2; all-null or empty input leaves valueSet false and the result holds null.
        /// </summary>
        public override IAggregationResult<short?, short?> Evaluate(IAggregationResult<short?, short?> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            Int16? min = null;
            // Only matters once valueSet is true; its Int16.MaxValue starting value is never
            // returned on its own.
            Int16 minValue = Int16.MaxValue;
            // Distinguishes "no non-null value" from a genuine minimum equal to Int16.MaxValue,
            // which minValue alone could not tell apart.
            bool valueSet = false;

            foreach (object instance in items)
            {
                // Casting to Int16? turns a null reference into null, but a boxed value of another
                // type still throws InvalidCastException.
                Int16? value = (Int16?)aggregateable.GetValue(instance);
                if (value != null)
                {
                    minValue = Math.Min(minValue, value.Value);
                    valueSet = true;
                }
            }
            if (valueSet) min = minValue;
            return new SingleResult<Int16?>(min);
        }

        #endregion

        #region IAggregateable<Int16?,Int16?> Members

        public override IAggregationResult<short?, short?> Evaluate(IAggregationResult<short?, short?> oldResult, short? value)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Performs an Int32 Min Aggregation
    /// </summary>
    public class Int32MinAggregator : Aggregator<int>
    {
        #region Methods

        /// <summary>
        /// Same fold as the Int16 version; values 6, -1, 3 give 6, -1, -1 and the result -1. Empty
        /// input gives Int32.MaxValue.
        /// </summary>
        public override IAggregationResult<int, int> Evaluate(IAggregationResult<int, int> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            int min = Int32.MaxValue;
            foreach (object instance in items)
            {
                int value = (int)aggregateable.GetValue(instance);
                min = Math.Min(min, value);
            }
            return new SingleResult<int>(min);
        }

        #endregion

        #region IAggregator<int,int> Members

        /// <summary>
        /// oldResult is modified in place and returned, so callers see the update through their
        /// existing reference.
        /// </summary>
        public override IAggregationResult<int, int> Evaluate(IAggregationResult<int, int> oldResult, int value)
        {
            if (oldResult == null)
                return new SingleResult<int>(value);
            oldResult.Value = Math.Min(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }

    /// <summary>
    /// Performs a Nullable Int32 Min Aggregation
    /// </summary>
    public class NullableInt32MinAggregator : Aggregator<Int32?>
    {
        #region Methods

        /// <summary>
        /// Nulls are skipped; an input holding only nulls returns a SingleResult whose Value is
        /// null, not Int32.MaxValue.
        /// </summary>
        public override IAggregationResult<int?, int?> Evaluate(IAggregationResult<int?, int?> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            Int32? min = null;
            Int32 minValue = Int32.MaxValue;
            bool valueSet = false;

            foreach (object instance in items)
            {
                // A boxed int unboxes to int?; a null reference yields a null int?, which the
                // check below skips.
                Int32? value = (Int32?)aggregateable.GetValue(instance);
                if (value != null)
                {
                    minValue = Math.Min(minValue, value.Value);
                    valueSet = true;
                }
            }
            if (valueSet) min = minValue;
            return new SingleResult<Int32?>(min);
        }

        #endregion

        #region IAggregator<Int32?,Int32?> Members

        public override IAggregationResult<int?, int?> Evaluate(IAggregationResult<int?, int?> oldResult, int? value)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Performs an Int64 Min Aggregation
    /// </summary>
    public class Int64MinAggregator : Aggregator<long>
    {
        #region Methods

        /// <summary>
        /// Items must be boxed long; Int64.MaxValue is returned when there are none.
        /// </summary>
        public override IAggregationResult<long, long> Evaluate(IAggregationResult<long, long> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            long min = Int64.MaxValue;
            foreach (object instance in items)
            {
                long value = (long)aggregateable.GetValue(instance);
                min = Math.Min(min, value);
            }
            return new SingleResult<long>(min);
        }

        #endregion

        #region IAggregator<long,long> Members

        /// <summary>
        /// Seeds from value on the first call, then lowers oldResult.Value in place on later calls.
        /// </summary>
        public override IAggregationResult<long, long> Evaluate(IAggregationResult<long, long> oldResult, long value)
        {
            if (oldResult == null)
                return new SingleResult<long>(value);
            oldResult.Value = Math.Min(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }

    /// <summary>
    /// Performs a Nullable Int64 Min Aggregation
    /// </summary>
    public class NullableInt64MinAggregator : Aggregator<Int64?>
    {
        #region Methods

        /// <summary>
        /// Same null-skipping fold as the Int16 version over long values; an item equal to
        /// Int64.MaxValue still sets valueSet and is returned.
        /// </summary>
        public override IAggregationResult<long?, long?> Evaluate(IAggregationResult<long?, long?> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            Int64? min = null;
            Int64 minValue = Int64.MaxValue;
            bool valueSet = false;

            foreach (object instance in items)
            {
                Int64? value = (Int64?)aggregateable.GetValue(instance);
                if (value != null)
                {
                    minValue = Math.Min(minValue, value.Value);
                    valueSet = true;
                }
            }
            if (valueSet) min = minValue;
            return new SingleResult<Int64?>(min);
        }

        #endregion

        #region IAggregator<Int64?,Int64?> Members

        public override IAggregationResult<long?, long?> Evaluate(IAggregationResult<long?, long?> oldResult, long? value)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Performs a Double Min Aggregation
    /// </summary>
    public class DoubleMinAggregator : Aggregator<double>
    {
        #region Methods

        /// <summary>
        /// Math.Min(double) returns NaN if either argument is NaN, so one NaN item makes the
        /// minimum NaN; empty input gives Double.MaxValue.
        /// </summary>
        public override IAggregationResult<double, double> Evaluate(IAggregationResult<double, double> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            double min = Double.MaxValue;
            foreach (object instance in items)
            {
                double value = (double)aggregateable.GetValue(instance);
                min = Math.Min(min, value);
            }
            return new SingleResult<double>(min);
        }

        #endregion

        #region IAggregator<double,double> Members

        /// <summary>
        /// A NaN in either the running value or value makes the stored minimum NaN from then on.
        /// </summary>
        public override IAggregationResult<double, double> Evaluate(IAggregationResult<double, double> oldResult, double value)
        {
            if (oldResult == null)
                return new SingleResult<double>(value);
            oldResult.Value = Math.Min(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }

    /// <summary>
    /// Performs a Nullable Double Min Aggregation
    /// </summary>
    public class NullableDoubleMinAggregator : Aggregator<double?>
    {
        #region Methods

        /// <summary>
        /// Null items are skipped, but a non-null NaN still turns the minimum to NaN through
        /// Math.Min.
        /// </summary>
        public override IAggregationResult<double?, double?> Evaluate(IAggregationResult<double?, double?> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            Double? min = null;
            Double minValue = Double.MaxValue;
            bool valueSet = false;

            foreach (object instance in items)
            {
                Double? value = (Double?)aggregateable.GetValue(instance);
                if (value != null)
                {
                    minValue = Math.Min(minValue, value.Value);
                    valueSet = true;
                }
            }
            if (valueSet) min = minValue;
            return new SingleResult<Double?>(min);
        }

        #endregion

        #region IAggregator<Double?,Double?> Members

        public override IAggregationResult<double?, double?> Evaluate(IAggregationResult<double?, double?> oldResult, double? value)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Performs a Decimal Min Aggregation
    /// </summary>
    public class DecimalMinAggregator : Aggregator<decimal>
    {
        #region Methods

        /// <summary>
        /// Starts from Decimal.MaxValue; items must be boxed decimal.
        /// </summary>
        public override IAggregationResult<decimal, decimal> Evaluate(IAggregationResult<decimal, decimal> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            decimal min = Decimal.MaxValue;
            foreach (object instance in items)
            {
                decimal value = (decimal)aggregateable.GetValue(instance);
                min = Math.Min(min, value);
            }
            return new SingleResult<decimal>(min);
        }

        #endregion

        #region IAggregator<decimal,decimal> Members

        /// <summary>
        /// Incremental update in place; returns oldResult itself whenever it was non-null.
        /// </summary>
        public override IAggregationResult<decimal, decimal> Evaluate(IAggregationResult<decimal, decimal> oldResult, decimal value)
        {
            if (oldResult == null)
                return new SingleResult<decimal>(value);
            oldResult.Value = Math.Min(oldResult.Value, value);
            return oldResult;
        }

        #endregion
    }
}
