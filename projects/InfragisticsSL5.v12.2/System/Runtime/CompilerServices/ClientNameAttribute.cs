#region Using directives

using System.ComponentModel;

#endregion Using directives

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Use this attribute to specify the name to use when a member is referenced in clients of this assembly (outside of this member)
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class ClientNameAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The new name of the member</param>
        public ClientNameAttribute(string name)
        {
            this.ClientName = name;
        }

        #endregion Constructor

        #region AllowConflict

        /// <summary>
        /// Specifies whether to allow potentially duplicate member names when the rename occurs
        /// </summary>
        public bool AllowConflict { get; set; }

        #endregion AllowConflict

        #region AllowObfuscation

        /// <summary>
        /// When true, the new name can be obfuscated along with the core .dlls. 
        /// Defaults to true for client name attributes for members of core classes (for public and protected members).
        /// </summary>
        public bool AllowObfuscation { get; set; }

        #endregion AllowObfuscation

        #region ClientName

        /// <summary>
        /// Gets the name specified in the constructor
        /// </summary>
        public string ClientName { get; set; }

        #endregion ClientName
    }

    /// <summary>
    /// Use this attribute to specify the name to use when a member is referenced in clients of this assembly (outside of this member)
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class JAVAClientNameAttribute : ClientNameAttribute
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The new name of the member</param>
        public JAVAClientNameAttribute(string name)
            : base(name)
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Use this attribute to specify the name to use when a member is referenced in clients of this assembly (outside of this member)
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class OBJCClientNameAttribute : ClientNameAttribute
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The new name of the member</param>
        public OBJCClientNameAttribute(string name)
            : base(name)
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Use this attribute to specify the name to use when a member is referenced in clients of this assembly (outside of this member)
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class JSClientNameAttribute : ClientNameAttribute
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The new name of the member</param>
        public JSClientNameAttribute(string name)
            : base(name)
        {
        }

        #endregion Constructor
    }
}
