/*
 * Computes column maximums for nullable Int16, Int32, Int64, Double, Decimal and float values.
 * Each batch Evaluate reads items through the aggregateable, skips nulls and folds the rest with
 * Math.Max, starting from the type's MinValue. A valueSet flag makes it return a SingleResult
 * holding null when no non-null value was found. The result reflects only the items passed, and
 * oldResult is not read.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Olap
{
    /// <summary>
    /// Performs a Nullable Int16 Max Aggregation
    /// </summary>
    public class NullableInt16MaxAggregator : Aggregator<Int16?>
    {
        #region Methods

        /// <summary>
        /// Example: null, -5, 12 skips the null, folds -5 then 12 and returns 12; an empty or
        /// all-null set returns a result whose Value is null.
        /// </summary>
        public override IAggregationResult<short?, short?> Evaluate(IAggregationResult<short?, short?> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            Int16? max = null;
            // Never returned unless valueSet is true, so its Int16.MinValue starting value does
            // not reach the result by itself.
            Int16 maxValue = Int16.MinValue;
            // Needed because a real maximum of Int16.MinValue looks the same as the starting
            // value; the flag alone decides between null and a number.
            bool valueSet = false;

            foreach (object instance in items)
            {
                // Casting to Int16? turns a null reference into null; a boxed value of any type
                // other than short throws InvalidCastException.
                Int16? value = (Int16?)aggregateable.GetValue(instance);
                if (value != null)
                {
                    maxValue = Math.Max(maxValue, value.Value);
                    valueSet = true;
                }
            }
            // Assigning only under valueSet is what lets an empty column report null rather than
            // Int16.MinValue.
            if (valueSet) max = maxValue;

            return new SingleResult<Int16?>(max);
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
    /// Performs a Nullable Int32 Max Aggregation
    /// </summary>
    public class NullableInt32MaxAggregator : Aggregator<Int32?>
    {
        #region Methods

        /// <summary>
        /// Same pattern over int?; values 3, 3, null give 3, since a duplicate just refolds to the
        /// same maximum.
        /// </summary>
        public override IAggregationResult<int?, int?> Evaluate(IAggregationResult<int?, int?> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            Int32? max = null;
            Int32 maxValue = Int32.MinValue;
            bool valueSet = false;

            foreach (object instance in items)
            {
                // A boxed long or short fails this cast; values must be a boxed int or null.
                Int32? value = (Int32?)aggregateable.GetValue(instance);
                if (value != null)
                {
                    maxValue = Math.Max(maxValue, value.Value);
                    valueSet = true;
                }
            }
            if (valueSet) max = maxValue;

            return new SingleResult<Int32?>(max);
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
    /// Performs a Nullable Int64 Max Aggregation
    /// </summary>
    public class NullableInt64MaxAggregator : Aggregator<Int64?>
    {
        #region Methods

        /// <summary>
        /// Same fold over long?; a single value of Int64.MinValue still sets valueSet and is
        /// returned as the maximum rather than null.
        /// </summary>
        public override IAggregationResult<long?, long?> Evaluate(IAggregationResult<long?, long?> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            Int64? max = null;
            Int64 maxValue = Int64.MinValue;
            bool valueSet = false;

            foreach (object instance in items)
            {
                Int64? value = (Int64?)aggregateable.GetValue(instance);
                if (value != null)
                {
                    maxValue = Math.Max(maxValue, value.Value);
                    valueSet = true;
                }
            }
            if (valueSet) max = maxValue;

            return new SingleResult<Int64?>(max);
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
    /// Performs a Nullable Double Max Aggregation
    /// </summary>
    public class NullableDoubleMaxAggregator : Aggregator<Double?>
    {
        #region Methods

        /// <summary>
        /// Nulls are skipped before Math.Max, but a non-null NaN makes the maximum NaN because
        /// Math.Max(double) propagates NaN.
        /// </summary>
        public override IAggregationResult<double?, double?> Evaluate(IAggregationResult<double?, double?> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            Double? max = null;
            // Double.MinValue is the most negative finite double, not negative infinity.
            Double maxValue = Double.MinValue;
            bool valueSet = false;

            foreach (object instance in items)
            {
                Double? value = (Double?)aggregateable.GetValue(instance);
                if (value != null)
                {
                    maxValue = Math.Max(maxValue, value.Value);
                    valueSet = true;
                }
            }
            if (valueSet) max = maxValue;
            return new SingleResult<Double?>(max);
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
    /// Performs a Nullable Decimal Max Aggregation
    /// </summary>
    public class NullableDecimalMaxAggregator : Aggregator<Decimal?>
    {
        #region Methods

        /// <summary>
        /// Decimal values compare exactly; for example 1.5, null, 1.25 gives 1.5.
        /// </summary>
        public override IAggregationResult<decimal?, decimal?> Evaluate(IAggregationResult<decimal?, decimal?> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            Decimal? max = null;
            Decimal maxValue = Decimal.MinValue;
            bool valueSet = false;

            foreach (object instance in items)
            {
                Decimal? value = (Decimal?)aggregateable.GetValue(instance);
                if (value != null)
                {
                    maxValue = Math.Max(maxValue, value.Value);
                    valueSet = true;
                }
            }
            if (valueSet) max = maxValue;
            return new SingleResult<Decimal?>(max);
        }

        #endregion

        #region IAggregator<Decimal?,Decimal?> Members

        public override IAggregationResult<decimal?, decimal?> Evaluate(IAggregationResult<decimal?, decimal?> oldResult, decimal? value)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

    /// <summary>
    /// Performs a Nullable Float Max Aggregation
    /// </summary>
    public class NullableFloatMaxAggregator : Aggregator<float?>
    {
        #region Methods

        /// <summary>
        /// Items must be boxed float or null; a boxed double throws on the float? cast. NaN
        /// propagates through Math.Max(float) as it does for double.
        /// </summary>
        public override IAggregationResult<float?, float?> Evaluate(IAggregationResult<float?, float?> oldResult, IAggregateable aggregateable, System.Collections.IEnumerable items)
        {
            float? max = null;
            float maxValue = Single.MinValue;
            bool valueSet = false;

            foreach (object instance in items)
            {
                float? value = (float?)aggregateable.GetValue(instance);
                if (value != null)
                {
                    maxValue = Math.Max(maxValue, value.Value);
                    valueSet = true;
                }
            }
            if (valueSet) max = maxValue;
            return new SingleResult<float?>(max);
        }

        #endregion

        #region IAggregator<Float?,Float?> Members

        public override IAggregationResult<float?, float?> Evaluate(IAggregationResult<float?, float?> oldResult, float? value)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
