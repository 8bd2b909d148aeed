using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// Fluent metadata for the binding members that ControlBindings registers.
    /// </summary>
    internal static class DataBindingsExtensions
    {
        /// <summary>
        /// Sets the member's metadata capacity, adds the given metadata and returns the member.
        /// </summary>
        public static DataBindings Metadata(this DataBindings bindings, int capacity, params DataObject[] metadata)
        {
            DataObjectImpl.SetMetadataCapacity(bindings, capacity);
            foreach (DataObject item in metadata)
            {
                DataObjectImpl.AddMetadata(bindings, item);
            }

            return bindings;
        }
    }
}
