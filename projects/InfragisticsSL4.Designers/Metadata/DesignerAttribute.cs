/*
 * Empty base for designer attributes such as ContextMenuRendererAttribute; it may be applied
 * repeatedly to any target and is inherited.
 */
using System;
using System.ComponentModel;

namespace Infragistics.Designers.Metadata
{
    /// <summary>
    /// Base for all designer attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
    public class DesignerAttribute : Attribute
    {
        #region Constructor
        public DesignerAttribute()
        {
        }
         #endregion // Constructor
    }
}
