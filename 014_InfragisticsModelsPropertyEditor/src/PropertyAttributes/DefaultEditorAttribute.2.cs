using System;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    /// <summary>
    /// Annotation specifying default property editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultEditorAttribute : Attribute
    {
        /// <summary>
        /// Default editor construction attribute.
        /// </summary>
        /// <param name="editorType">Type of the editor.</param>
        public DefaultEditorAttribute(Type editorType)
        {
            // May be null. GetDefaultEditor then ignores the attribute. It is looked up with
            // inheritance, so derived classes share the base class's editor.
            this.EditorType = editorType;
        }

        /// <summary>
        /// Gets the type of the default editor.
        /// </summary>
        /// <value>The type of the editor.</value>
        public Type EditorType { get; private set; }
    }
}
