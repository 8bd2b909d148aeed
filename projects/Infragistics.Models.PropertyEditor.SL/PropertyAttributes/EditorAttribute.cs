/*
 * Attached to properties to name an editor, either as an editor type or as a creation delegate,
 * with an optional style name. Style is the only member that stays settable after construction.
 */
using System;
using Infragistics.Models.PropertyEditor.EditControls;
using System.Windows;

namespace Infragistics.Models.PropertyEditor.PropertyAttributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class EditorAttribute : Attribute
    {
        public Type EditorType { get; private set; }

        public string StyleName { get; private set; }

        public Style Style { get; set; }

        public Func<PropertyEditorControl> CreateEditorFunc { get; private set; }

        /// <summary>
        /// Delegate constructors leave EditorType null, and type constructors leave
        /// CreateEditorFunc null.
        /// </summary>
        public EditorAttribute(Func<PropertyEditorControl> createEditorFunc)
        {
            this.CreateEditorFunc = createEditorFunc;
        }

        public EditorAttribute(Func<PropertyEditorControl> createEditorFunc, string styleName)
        {
            this.StyleName = styleName;
            this.CreateEditorFunc = createEditorFunc;
        }

        public EditorAttribute(Type editorType)
        {
            this.EditorType = editorType;
        }

        public EditorAttribute(Type editorType, string styleName)
        {
            this.EditorType = editorType;
            this.StyleName = styleName;
        }

        /// <summary>
        /// This is an overload, not an override, so Attribute.Equals(object) and GetHashCode are
        /// unaffected. It compares the delegates by delegate equality, Style by reference and the
        /// strings by value.
        /// </summary>
        public bool Equals(EditorAttribute attribute)
        {
            return this.EditorType == attribute.EditorType &&
                this.StyleName == attribute.StyleName &&
                this.Style == attribute.Style &&
                this.CreateEditorFunc == attribute.CreateEditorFunc;
        }
    }
}
