namespace Infragistics.Reports.Engine
{
    using System;
    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// A MEF export contract which is used in the extensibility mechanism.
    /// </summary>
    public interface IRenderingSurfaceMetadata
    {
        /// <summary>
        /// Gets the platform.
        /// </summary>
        /// <returns>The platform on which the viewer is in use (e.g. WPF, Silverlight, etc.)</returns>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Cannot use other collection types when using this for attributes")]
        string[] Platform { get; }

        /// <summary>
        /// Gets the report visitor.
        /// </summary>
        /// <returns>The type of the report visitor which should be used.</returns>
        Type ReportVisitor { get; }
    }
}
