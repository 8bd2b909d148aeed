/*
 * Resolves which editor control to create for a value type and what default value a type starts
 * with. GetDefaultEditor tries an exact registration, then a DefaultEditorAttribute on the type,
 * then any registered key the type is assignable to, and finally falls back to a text editor. It
 * caches the resolved factory under the type, builds a new editor on every call and fills a combo
 * editor with enum values. GetDefaultValue uses a fixed table, then a value type's default, then a
 * public parameterless constructor, and otherwise null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Media;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// Facility to obtain appropriate editor controls by type, default values and other helper features.
    /// </summary>
    public static class EditControlsService
    {
        private static readonly Dictionary<Type, object> _DefaultValues = new Dictionary<Type, object> {
            { typeof(bool), false },
            { typeof(string), string.Empty },
            { typeof(int), 0 }
        };

        /// <summary>
        /// The Enum and IList keys never equal a concrete type, so they only take effect through
        /// the assignable search. For example, any enum type resolves to ComboBoxEditor and a
        /// List&lt;string&gt; resolves to InlineCollectionEditor.
        /// </summary>
        private static readonly Dictionary<Type, Func<PropertyEditorControl>> _DefaultEditors = new Dictionary<Type, Func<PropertyEditorControl>>{
            { typeof(bool), () => new CheckBoxEditor() },
            { typeof(Color), () => new ColorEditor() },
            { typeof(Enum), () => new ComboBoxEditor() },
            { typeof(IList), () => new InlineCollectionEditor() },
            { typeof(string), () => new TextEditor() }
       };
		/// <summary>
		/// Registers the default editor.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="editor">The editor.</param>
        public static void RegisterDefaultEditor(Type type, Type editor)
        {
            // Replaces any existing entry, including a factory that was cached by an earlier
            // lookup.
            _DefaultEditors[type] = BuildConstructorDelegate(editor);
        }

		/// <summary>
		/// Gets the default editor.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
        public static PropertyEditorControl GetDefaultEditor(Type type)
        {
            Func<PropertyEditorControl> editorDelegate;
            if (!_DefaultEditors.TryGetValue(type, out editorDelegate))
            {
                // lookup for annotation and find specified default editor
                var defaultEditorAttribute = type.GetCustomAttributes(typeof(DefaultEditorAttribute), true).FirstOrDefault() as DefaultEditorAttribute;
                // The attribute is also looked up on base classes, because the inherit argument is
                // true.
                if (defaultEditorAttribute != null && defaultEditorAttribute.EditorType != null)
                {
                    editorDelegate = BuildConstructorDelegate(defaultEditorAttribute.EditorType);
                }

                // if there is no default editor and no annotation search for registered type assignable from this type
                if (editorDelegate == null)
                {
                    // The loop does not stop at the first match, so a later matching entry
                    // replaces an earlier one.
                    foreach (var editorEntry in _DefaultEditors)
                    {
                        if (editorEntry.Key.IsAssignableFrom(type))
                        {
                            editorDelegate = editorEntry.Value;
                        }
                    }
                }

                // use text as default editor
                if (editorDelegate == null)
                {
                    editorDelegate = () => new TextEditor();
                }

                // The key was absent when TryGetValue failed, so Add stores the result and later
                // calls for this type take the direct path.
                _DefaultEditors.Add(type, editorDelegate);
            }
			
            // Every call returns a fresh editor; only the factory is shared.
            var editor = editorDelegate();
            InitializeEditor(editor, type);

            return editor;
        }

        internal static object GetDefaultValue(Type type)
        {
            // A string defaults to an empty string here instead of null.
            if (_DefaultValues.ContainsKey(type))
            {
                return _DefaultValues[type];
            }

            if (type.IsValueType)
            {
                // Produces the zeroed instance, for example 0.0 for double.
                return Activator.CreateInstance(type);
            }
			
			// Only public parameterless constructors are found; interfaces, abstract classes and
			// classes without such a constructor fall through to null.
			if (type.IsClass && !type.IsAbstract)
			{
                ConstructorInfo constructorInfo = type.GetConstructor(Type.EmptyTypes);
				if (constructorInfo != null)
				{
                    return constructorInfo.Invoke(null);
				}
			}

			return null;
        }

        private static void InitializeEditor(PropertyEditorControl editor, Type type)
        {
            // if editor is ComboBox and type is enum fill it with enum values
            var combo = editor as ComboBoxEditor;
            // Values is filled only when the editor is a ComboBoxEditor and the type is an enum.
            if (combo != null && type.IsEnum)
            {
                var values = Enum.GetValues(type);
                var list = new object[values.Length];
                values.CopyTo(list, 0);
                combo.Values = list;
            }
        }

        private static Func<PropertyEditorControl> BuildConstructorDelegate(Type type)
        {
            // The editor type needs a public parameterless constructor; otherwise GetConstructor
            // returns null and Expression.New throws.
            return Expression.Lambda<Func<PropertyEditorControl>>(Expression.New(type.GetConstructor(Type.EmptyTypes))).Compile();
        }
    }
}
