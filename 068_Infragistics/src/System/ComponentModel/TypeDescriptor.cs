/*
 * Offers a static GetConverter entry point that maps a Type to a TypeConverter.
 */
namespace System.ComponentModel
{
    internal class TypeDescriptor
    {
        internal static TypeConverter GetConverter(Type type)
        {
            throw new NotImplementedException();
        }
    }
}
