/*
 * Supplies the TypeConverter to use for a given type.
 */
using System;
using System.ComponentModel;

namespace Infragistics.Models.PropertyEditor
{
    public interface IConverterResolver
    {
        TypeConverter GetConverter(Type type);
    }
}
