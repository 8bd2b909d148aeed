namespace Infragistics.Reports.Engine.Data.Linq
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Reports.Instance;

    /// <summary>
    /// Represents a data context produced by *data grouping extensions*.
    /// </summary>
    internal class GroupByDataContext : IGroupItem
    {
        /// <summary>
        /// Caches the values of the expressions.
        /// </summary>
        private readonly IDictionary<object, object> _aggregationsCache = new Dictionary<object, object>(new ExpressionComparer());

        /// <summary>
        /// Holds current data records.
        /// </summary>
        private IEnumerable _records;

        /// <summary>
        /// Holds the nested group data contexts. 
        /// </summary>
        private IEnumerable<IGroupItem> _subgroups;

        /// <summary>
        /// Gets or sets the number of items in the current data context.
        /// </summary>
        /// <value>The DataContext count.</value>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the current data context data records.
        /// </summary>
        /// <value>
        /// The records.
        /// </value>
        public IEnumerable Records
        {
            get
            {
                // A leaf context returns its own records. A parent context rebuilds them from its
                // subgroups on every read.
                if (this._subgroups == null)
                {
                    return this._records;
                }

                // concatenate all subitems (if there are any groups underneath) 
                // each group could keeps items of multiple types

                var enu = this._subgroups.SelectMany((g) => g.Records.Cast<object>());
                // The flattened sequence is cast back to ItemType so callers get a typed sequence.
                // A record that is not of ItemType fails when enumerated.
                var cast = typeof(Enumerable).GetMethod("Cast").MakeGenericMethod(new[] { this.ItemType });
                return cast.Invoke(null, new object[] { enu }) as IEnumerable;
            }

            set
            {
                // must be recognized BEFORE Subgroups assignment!
                if (this._subgroups != null && value != null)
                {
                    // When subgroups already exist, only the first item is kept and the records
                    // are discarded.
                    this.FirstItem = value.Cast<object>().FirstOrDefault();
                    this._records = null;
                }
                else
                {
                    this._records = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the subgroups.
        /// </summary>
        /// <value>The subgroups.</value>
        public IEnumerable<IGroupItem> Subgroups
        {
            get
            {
                return this._subgroups;
            }

            set
            {
                // Assigning subgroups after records keeps only the first record as FirstItem, and
                // Records is then derived from the subgroups.
                if (value != null && this._records != null)
                {
                    // FirstItem is needed later on when no Records are avaliable
                    this.FirstItem = this._records.Cast<object>().FirstOrDefault();

                    this._records = null;
                }

                this._subgroups = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the data context which decorates all data records.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the first item of the current data context data records.
        /// </summary>
        public object FirstItem { get; set; }

        /// <summary>
        /// Gets or sets the type of the records.
        /// </summary>
        public Type ItemType { get; set; }

        /// <summary>
        /// Adds the cached value, e.g. calculated based on the specified data expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="value">The data related value.</param>
        public void AddCachedValue(object expression, object value)
        {
            // Keys are compared by their ToString text, so two expressions that print the same
            // share one cache entry.
            this._aggregationsCache[expression] = value;
        }

        /// <summary>
        /// Tries to get the cached valued.
        /// </summary>
        /// <param name="expression">The expression the value is based on.</param>
        /// <param name="value">The cached value.</param>
        /// <returns>
        /// <c>true</c> if the value has been found, <c>false</c> otherwise.
        /// </returns>
        public bool TryGetCachedValue(object expression, out object value)
        {
            return this._aggregationsCache.TryGetValue(expression, out value);
        }

        /// <summary>
        /// Class ExpressionComparer.
        /// </summary>
        private class ExpressionComparer : IEqualityComparer<object>
        {
            /// <summary>
            /// Determines whether the specified objects are equal.
            /// </summary>
            /// <param name="x">The first object.</param>
            /// <param name="y">The second object.</param>
            /// <returns><c>true</c> if the objects are equal; otherwise <c>false</c>.</returns>
            bool IEqualityComparer<object>.Equals(object x, object y)
            {
                // Null is never equal to anything, not even to null, so a null key can be added
                // but never found.
                return x != null && y != null && x.ToString() == y.ToString();
            }

            /// <summary>
            /// Returns a hash code for this instance.
            /// </summary>
            /// <param name="obj">The object for which the hash code is needed.</param>
            /// <returns>A hash code for the specified object, suitable for use in hashing algorithms and data structures like a hash table.</returns>
            int IEqualityComparer<object>.GetHashCode(object obj)
            {
                return obj == null ? 0 : obj.ToString().GetHashCode(); 
            }
        }
    }
}
