#region Using directives

using System.ComponentModel;

#endregion Using directives

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Use this attribute to indicate that an event or event type (e.g. EventHandler or EventHandler&lt;T&gt;) should be weakly referenced.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class WeakAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public WeakAttribute()
        {
        }

        #endregion Constructor
    }

    #region ManuallyReleasedAttribute

    /// <summary>
    /// Use this attribute to indicate that a WeakReference is used to manage a resource that
    /// must be released manually.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class ManuallyReleasedAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ManuallyReleasedAttribute() { }
        
        #endregion Constructor
    }

    #endregion ManuallyReleasedAttribute

    /// <summary>
    /// Use this attribute to indicate that an event or event type (e.g. EventHandler or EventHandler&lt;T&gt;) should be weakly referenced.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class JAVAWeakAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public JAVAWeakAttribute()
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Use this attribute to indicate that an event or event type (e.g. EventHandler or EventHandler&lt;T&gt;) should be weakly referenced.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class JSWeakAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public JSWeakAttribute()
        {
        }

        #endregion Constructor
    }

    /// <summary>
    /// Use this attribute to indicate that an event or event type (e.g. EventHandler or EventHandler&lt;T&gt;) should be weakly referenced.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.All)]
    public class OBJCWeakAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public OBJCWeakAttribute()
        {
        }

        #endregion Constructor
    }
}
