using System;

namespace Infragistics.Documents.Reports.Report
{
    /// <summary>
    /// Represents various modes of horizontal width sizing.
    /// </summary>
    public abstract class Width
    {
        internal abstract WidthType Type { get; }
    }

    /// <summary>
    /// Singleton for maximal horizontal sizing. Instance is the only object.
    /// </summary>
    public sealed class MaxWidth : Width
    {
        static readonly MaxWidth instance = new MaxWidth();
        private MaxWidth() { }

        /// <summary>
        /// Gets the object instance.
        /// </summary>
        public static MaxWidth Instance { get { return instance; } }

        internal override WidthType Type
        {
            get { return WidthType.Max; }
        }
    }
}
