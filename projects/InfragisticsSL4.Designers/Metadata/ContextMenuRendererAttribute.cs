using System;
using System.ComponentModel;

namespace Infragistics.Designers.Metadata
{
    /// <summary>
    /// The context menu renderer is the current context menu in use for a give model.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
    public sealed class ContextMenuRendererAttribute : DesignerAttribute
    {
        private readonly System.Type _baseType;

        #region Constructor

        /// <summary>
        /// The type is stored as given, with no null or base-type check. Several instances may be
        /// applied to one target.
        /// </summary>
        public ContextMenuRendererAttribute(System.Type baseType)
        {
            this._baseType = baseType;
        }

        #endregion // Constructor

        public System.Type BaseType
        {
            get { return this._baseType; }
        }
    }
}
