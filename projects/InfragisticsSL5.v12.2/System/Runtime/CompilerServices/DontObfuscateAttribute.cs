#region Using directives

using System.ComponentModel;

#endregion Using directives

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Use this attribute to indicate that a method/property name should not be obfuscated.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class DontObfuscateAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DontObfuscateAttribute()
        {
        }
    }
}
