/*
 * Picks a concrete aggregator for a column's runtime type and an aggregation kind, and exposes one
 * shared placeholder aggregateable. GetDefaultAggregator dispatches on the kind to one of four
 * per-kind factories. Each factory first switches on the type code for the five primitive types,
 * then tests float and the six nullable types by exact Type equality, and finally falls back to
 * the Int32 aggregator of that kind. Every call that returns an aggregator creates a new instance,
 * so callers never share aggregator state; only the EmptyAggregateable is shared.
 */
using System;

namespace Infragistics.Olap
{
    /// <summary>
    /// Helper object that provides convenient access to default aggregators.
    /// </summary>
    public static class AggregationHelper
    {
        #region Members

        /// <summary>
        /// Created once, when the class is first initialized, and handed out to every caller. Its
        /// Aggregator property has a public setter, so assigning it through this instance changes
        /// it for all users.
        /// </summary>
        static EmptyAggregateable _emptyAggregateable = new EmptyAggregateable();

        #endregion
        #region Properties

        public static EmptyAggregateable EmptyAggregateable
        {
            get { return _emptyAggregateable; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Routes on aggregatorType only, and dataType is ignored for Count. Any other
        /// AggregatorType value yields null, so callers must check the result before using it.
        /// </summary>
        public static IAggregator GetDefaultAggregator(Type dataType, AggregatorType aggregatorType)
        {
            switch (aggregatorType)
            {
                case AggregatorType.Sum: return GetDefaultSumAggregator(dataType);
                case AggregatorType.Min: return GetDefaultMinAggregator(dataType);
                case AggregatorType.Max: return GetDefaultMaxAggregator(dataType);
                case AggregatorType.Count: return new CountAggregator();
                case AggregatorType.Average: return GetDefaultAverageAggregator(dataType);
                default: return null;
            }
        }

        #region SUM

        /// <summary>
        /// The type-code switch only matches exact primitive types. float reports TypeCode.Single
        /// and any Nullable&lt;T&gt; reports TypeCode.Object, so both fall through to the equality
        /// tests below. For example, typeof(int?) misses the switch and is matched by the
        /// Nullable&lt;Int32&gt; test. typeof(byte), typeof(string) or a null dataType
        /// (TypeCode.Empty) match nothing and get the Int32 sum aggregator.
        /// </summary>
        public static IAggregator GetDefaultSumAggregator(Type dataType)
        {
            switch (Type.GetTypeCode(dataType))
            {
                case TypeCode.Int16: return new Int16SumAggregator();
                case TypeCode.Int32: return new Int32SumAggregator();
                case TypeCode.Int64: return new Int64SumAggregator();
                case TypeCode.Double: return new DoubleSumAggregator();
                case TypeCode.Decimal: return new DecimalSumAggregator();
            }
            if (dataType == typeof(float))
                return new FloatSumAggregator();
            if (dataType == typeof(Nullable<Int16>))
                return new NullableInt16SumAggregator();
            if (dataType == typeof(Nullable<Int32>))
                return new NullableInt32SumAggregator();
            if (dataType == typeof(Nullable<Int64>))
                return new NullableInt64SumAggregator();
            if (dataType == typeof(Nullable<Double>))
                return new NullableDoubleSumAggregator();
            if (dataType == typeof(Nullable<Decimal>))
                return new NullableDecimalSumAggregator();
            if (dataType == typeof(Nullable<Single>))
                return new NullableFloatSumAggregator();
            return new Int32SumAggregator();
        }

        #endregion

        #region MIN

        /// <summary>
        /// Resolves types exactly as the sum factory does. Each non-nullable min aggregator returns
        /// its type's MaxValue for an empty item set, while the nullable ones return a result
        /// holding null.
        /// </summary>
        public static IAggregator GetDefaultMinAggregator(Type dataType)
        {
            switch (Type.GetTypeCode(dataType))
            {
                case TypeCode.Int16: return new Int16MinAggregator();
                case TypeCode.Int32: return new Int32MinAggregator();
                case TypeCode.Int64: return new Int64MinAggregator();
                case TypeCode.Double: return new DoubleMinAggregator();
                case TypeCode.Decimal: return new DecimalMinAggregator();
            }
            if (dataType == typeof(float))
                return new FloatMinAggregator();
            if (dataType == typeof(Nullable<Int16>))
                return new NullableInt16MinAggregator();
            if (dataType == typeof(Nullable<Int32>))
                return new NullableInt32MinAggregator();
            if (dataType == typeof(Nullable<Int64>))
                return new NullableInt64MinAggregator();
            if (dataType == typeof(Nullable<Double>))
                return new NullableDoubleMinAggregator();
            if (dataType == typeof(Nullable<Decimal>))
                return new NullableDecimalMinAggregator();
            if (dataType == typeof(Nullable<Single>))
                return new NullableFloatMinAggregator();
            // Int32MinAggregator unboxes each value with an (int) cast, so it expects every value
            // to be a boxed int; a column of an unmatched type such as byte reaches this fallback
            // and throws InvalidCastException when evaluated over items.
            return new Int32MinAggregator();
        }

        #endregion

        #region MAX

        /// <summary>
        /// Mirrors the min factory; the non-nullable max aggregators return their type's MinValue
        /// when there are no items, and the nullable ones return a result holding null.
        /// </summary>
        public static IAggregator GetDefaultMaxAggregator(Type dataType)
        {
            switch (Type.GetTypeCode(dataType))
            {
                case TypeCode.Int16: return new Int16MaxAggregator();
                case TypeCode.Int32: return new Int32MaxAggregator();
                case TypeCode.Int64: return new Int64MaxAggregator();
                case TypeCode.Double: return new DoubleMaxAggregator();
                case TypeCode.Decimal: return new DecimalMaxAggregator();
            }
            if (dataType == typeof(float))
                return new FloatMaxAggregator();
            if (dataType == typeof(Nullable<Int16>))
                return new NullableInt16MaxAggregator();
            if (dataType == typeof(Nullable<Int32>))
                return new NullableInt32MaxAggregator();
            if (dataType == typeof(Nullable<Int64>))
                return new NullableInt64MaxAggregator();
            if (dataType == typeof(Nullable<Double>))
                return new NullableDoubleMaxAggregator();
            if (dataType == typeof(Nullable<Decimal>))
                return new NullableDecimalMaxAggregator();
            if (dataType == typeof(Nullable<Single>))
                return new NullableFloatMaxAggregator();
            // As with min, the Int32 fallback expects boxed int values and throws
            // InvalidCastException on boxed values of any other type.
            return new Int32MaxAggregator();
        }

        #endregion

        #region AVERAGE

        /// <summary>
        /// Same resolution rules as the sum factory; for example typeof(float?) misses both the
        /// switch and the float test and is matched by the Nullable&lt;Single&gt; test.
        /// </summary>
        public static IAggregator GetDefaultAverageAggregator(Type dataType)
        {
            switch (Type.GetTypeCode(dataType))
            {
                case TypeCode.Int16: return new Int16AverageAggregator();
                case TypeCode.Int32: return new Int32AverageAggregator();
                case TypeCode.Int64: return new Int64AverageAggregator();
                case TypeCode.Double: return new DoubleAverageAggregator();
                case TypeCode.Decimal: return new DecimalAverageAggregator();
            }
            if (dataType == typeof(float))
                return new FloatAverageAggregator();
            if (dataType == typeof(Nullable<Int16>))
                return new NullableInt16AverageAggregator();
            if (dataType == typeof(Nullable<Int32>))
                return new NullableInt32AverageAggregator();
            if (dataType == typeof(Nullable<Int64>))
                return new NullableInt64AverageAggregator();
            if (dataType == typeof(Nullable<Double>))
                return new NullableDoubleAverageAggregator();
            if (dataType == typeof(Nullable<Decimal>))
                return new NullableDecimalAverageAggregator();
            if (dataType == typeof(Nullable<Single>))
                return new NullableFloatAverageAggregator();
            return new Int32AverageAggregator();
        }

        #endregion

        #endregion
    }

    public class EmptyAggregateable : IAggregateable
    {
        /// <summary>
        /// Installs an EmptyAggregator so that code reading Aggregator from this placeholder gets a
        /// non-null aggregator whose Evaluate calls all return the same null-valued result.
        /// </summary>
        public EmptyAggregateable() 
        {
            this.Aggregator = new EmptyAggregator();
        }

        public IAggregator Aggregator
        {
            get;
            set;
        }

        /// <summary>
        /// Returns null for every instance, so nothing read through this aggregateable carries data
        /// from the items.
        /// </summary>
        public object GetValue(object instance)
        {
            return null;
        }
    }
}
