namespace Infragistics.Designers
{
    /// <summary>
    /// Provides internal access to designer parts.
    /// </summary>
    public interface IDesignerInternal
    {
        /// <summary>
        /// Gets the container manager of the designer.
        /// </summary>
        IContainerManager ContainerManager { get; }
    }
}
