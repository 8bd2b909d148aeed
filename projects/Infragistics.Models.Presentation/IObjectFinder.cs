using System.Linq;

namespace Infragistics.Models.Presentation
{
    using Data;

    /// <summary>
    /// Interface that can be implemented by an <see cref="IUIObject"/> to provide the mapping to named visuals to support the xaml idea of FindName.
    /// </summary>
    public interface IObjectFinder
    {
        /// <summary>
        /// Gets the named (Name) object from the result of the ObjectRenderer.
        /// </summary>
        /// <param name="name">the name of the thing to find.</param>
        /// <returns>the thing with the given name if it exists.</returns>
        DataObject Find(string name);
    }
}
