using System;

namespace Infragistics.Documents.Reports.Report
{
    /// <summary>
    /// Represents various modes of vertical height sizing.
    /// </summary>
    public abstract class Height
    {
        /// <summary>
        /// Kind of sizing, returned by each singleton subclass.
        /// </summary>
        internal abstract HeightType Type { get; }
    }

    /// <summary>
    /// Represents maximal vertical sizing mode.
    /// </summary>
    public sealed class MaxHeight : Height
    {
        /// <summary>
        /// Singleton: the private constructor means Instance is the only MaxHeight object.
        /// </summary>
        static readonly MaxHeight instance = new MaxHeight();
        private MaxHeight() { }

        /// <summary>
        /// Gets the object instance.
        /// </summary>
        public static MaxHeight Instance { get { return instance; } }

        internal override HeightType Type
        {
            get { return HeightType.Max; }
        }
    }

    /// <summary>
    /// Represents automatic vertical sizing mode.
    /// </summary>
    public sealed class AutoHeight : Height
    {
        /// <summary>
        /// Singleton: the private constructor means Instance is the only AutoHeight object.
        /// </summary>
        static readonly AutoHeight instance = new AutoHeight();
        private AutoHeight() { }

        /// <summary>
        /// Gets the object instance.
        /// </summary>
        public static AutoHeight Instance { get { return instance; } }

        internal override HeightType Type
        {
            get { return HeightType.Auto; }
        }
    }
}
