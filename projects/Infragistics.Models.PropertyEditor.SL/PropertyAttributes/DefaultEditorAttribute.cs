using System;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    /// <summary>
    /// Represents the default editor attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultEditorAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultEditorAttribute"/> class.
        /// </summary>
        /// <param name="editorType">The default editor type.</param>
        public DefaultEditorAttribute(Type editorType)
        {
            // Read by GetDefaultEditor only when no editor is registered for the exact type. A
            // null editor type is ignored there.
            EditorType = editorType;
        }

        /// <summary>
        /// Gets the default editor type.
        /// </summary>
        public Type EditorType { get; private set; }
    }
}
