/*
 * Declares two attributes in the System namespace: a non-inherited Serializable marker for
 * classes, structs, enums and delegates, and NonSerializedEx, allowed on any target, repeatable
 * and inherited.
 */
namespace System
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Delegate, Inherited = false)]
    public sealed class SerializableAttribute : Attribute
    {
        public SerializableAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
    public sealed class NonSerializedExAttribute : Attribute
    {
        public NonSerializedExAttribute()
        {
        }
    }
}
