namespace System
{
    /// <summary>
    /// Marks members the local object store leaves out (built from this copy: its first file,
    /// SerializableAttribute.cs, stays out as net48 has that attribute).
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
    public sealed class NonSerializedExAttribute : Attribute
    {
    }
}
