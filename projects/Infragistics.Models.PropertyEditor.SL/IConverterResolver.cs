using System;
using System.ComponentModel;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// This interface represents certain methods to provide type converter for a specific type.
    /// </summary>
    public interface IConverterResolver
    {
        /// <summary>
        /// Get converter for specific type parameter.
        /// </summary>
        /// <param name="type">Type of converter.</param>
        /// <returns>Type converter.</returns>
        TypeConverter GetConverter(Type type);
    }
}
