/*
 * Running statistics for one profiling counter. Add folds each value into the count, total, min,
 * max and a running sum of squared deviations, from which Mean, Variance and StdDev are read.
 * Clone gives a detached snapshot.
 */
using System;

namespace Infragistics.Prototypes.Extensions
{
    public class Counter
    {
        private readonly string _id;
        private long _count;
        private long _total;
        private double _mean;
        private double _sq;

        /// <summary>
        /// Sentinels: with no values, Min reads long.MaxValue and Max reads long.MinValue.
        /// </summary>
        private long _max = long.MinValue;
        private long _min = long.MaxValue;

        internal Counter(string id)
        {
            _id = id;
        }

        public string Id
        {
            get { return _id; }
        }
        public double Mean
        {
            get { return _mean; }
        }
        public double Variance
        {
            // Population variance; with zero or one value it is 0.
            get { return _count <= 1 ? 0 : _sq / _count; }
        }
        public long Min
        {
            get { return _min; }
        }
        public long Max
        {
            get { return _max; }
        }
        public long Total
        {
            get { return _total; }
        }
        public long Count
        {
            get { return _count; }
        }
        public double StdDev
        {
            get { return Math.Sqrt(Variance); }
        }

        internal void Add(long value)
        {
            _count++;
            _total += value;
            double oldMean = _mean;
            // Mean is recomputed from the total each time rather than adjusted step by step.
            _mean = (double)_total / _count;
            // Values 2 then 4: the second Add gives mean 3 and adds (4-2)*(4-3)=2, so Variance is
            // 2/2=1 and StdDev 1.
            _sq += (value - oldMean) * (value - _mean);
            _max = Math.Max(_max, value);
            _min = Math.Min(_min, value);
        }

        public override string ToString()
        {
            return string.Format("{0,-15}: Count={1} Total={2} Min={3} Max={4} Avg={5:0.0} Var={6:0.0} Dev={7:0.0}.",
                 Id, Count, Total, Min, Max, Mean, Variance, StdDev);
        }

        internal Counter Clone()
        {
            return new Counter(_id) { _count = _count, _mean = _mean, _sq = _sq, _total = _total, _max = _max, _min = _min };
        }
    }
}
