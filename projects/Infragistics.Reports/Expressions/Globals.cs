namespace Infragistics.Reports.Expressions
{
    using System;
    using System.Globalization;

    /// <summary>
    /// The report-wide values that expressions can read: page numbers, execution times, culture.
    /// </summary>
    public class Globals
    {
        public Globals()
        {
            this.Culture = CultureInfo.CurrentCulture;
        }

        public int CurrentPage { get; set; }

        public int TotalPages { get; set; }

        public DateTime ExecutionStartTime { get; set; }

        public DateTime ExecutionEndTime { get; set; }

        public CultureInfo Culture { get; set; }

        /// <summary>
        /// Gets or sets what picks the culture of the item being bound; null when the report culture holds.
        /// </summary>
        public ICultureResolver CultureResolver { get; set; }
    }
}
