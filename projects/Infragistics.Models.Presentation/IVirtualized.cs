namespace Infragistics.Models.Presentation
{
    using Infragistics.Models.Data;

    /// <summary>
    /// Implemented by objects that stand in for a target model object.
    /// </summary>
    public interface IVirtualized
    {
        /// <summary>
        /// Gets a target model object
        /// </summary>
        DataObject Target { get; }
    }
}
