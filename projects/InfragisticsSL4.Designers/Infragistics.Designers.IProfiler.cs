namespace Infragistics.Designers
{
    /// <summary>
    /// Provides contract for profilers attached to a designer.
    /// </summary>
    public interface IProfiler
    {
        /// <summary>
        /// Gets or sets the profiled designer.
        /// </summary>
        IDesignerInternal Designer { get; set; }
    }
}
