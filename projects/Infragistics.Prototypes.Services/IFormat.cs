using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Defines a pluggable format that loads data objects from text or files
    /// </summary>
    public interface IFormat
    {
        /// <summary>
        /// Tells whether this format accepts the given value.
        /// </summary>
        bool Supports(string value);

        /// <summary>
        /// Both loaders take the view size and return a collection of data objects.
        /// </summary>
        DataCollection<DataObject> LoadFromString(string value, Dimensions viewSize);

        DataCollection<DataObject> LoadFromFile(string fileName, Dimensions viewSize);
    }
}
