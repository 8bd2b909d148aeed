/*
 * Declares an empty sealed Serializable attribute for marking types.
 */
namespace System
{
    internal sealed class SerializableAttribute : Attribute
    {
    }
}
