/*
 * Chooses and creates the editor control for a property type, and supplies default values for
 * types. GetDefaultEditor resolves a type through a static table of creation delegates in this
 * order: an exact entry, then a DefaultEditorAttribute on the type, then any key the type is
 * assignable to, and finally TextEditor. The result is stored back in the table, so later calls
 * for that type skip the search. RegisterDefaultEditor adds or overwrites entries, and
 * InitializeEditor fills in the values of combo box editors created for enum types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.PropertyEditor.EditControls;
using System.Linq.Expressions;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Models.PropertyEditor
{
    public static class EditControlsService
    {
        #region Private members

        /// <summary>
        /// Only exact types are looked up here. Any other type falls through to the reflection path
        /// in GetDefaultValue.
        /// </summary>
        static readonly Dictionary<Type, object> _DefaultValues = new Dictionary<Type, object>
        {
            {typeof(bool), false},
            {typeof(string), string.Empty},
            {typeof(int), 0}
        };

        /// <summary>
        /// The Enum key matches every enum type through IsAssignableFrom in GetDefaultEditor, since
        /// Enum is the base type of all enums.
        /// </summary>
        static readonly Dictionary<Type, Func<PropertyEditorControl>> _DefaultEditors = new Dictionary<Type, Func<PropertyEditorControl>> 
        {
            { typeof(bool),   () => new CheckBoxEditor() },
            { typeof(Color),  () => new ColorEditor() },
            { typeof(Enum),   () => new ComboBoxEditor() },
            { typeof(string), () => new TextEditor() }
        };

        #endregion Private members

        #region Public methods

        /// <summary>
        /// Registers the default editor for the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="editor">The editor.</param>
        public static void RegisterDefaultEditor(Type type, Type editor)
        {
            // The constructor delegate is compiled at registration, so an editor type without a
            // public parameterless constructor, or one that does not derive from
            // PropertyEditorControl, makes this call throw.
            _DefaultEditors[type] = BuildConstructorDelegate(editor);
        }

        /// <summary>
        /// Gets the default editor for the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>Default editor for that type.</returns>
        public static PropertyEditorControl GetDefaultEditor(Type type)
        {
            Func<PropertyEditorControl> createEditorFunc;

            if (!_DefaultEditors.TryGetValue(type, out createEditorFunc))
            {
                // Passing true counts inherited attributes, so a DefaultEditorAttribute on a base
                // class also applies to derived types.
                var editorAttr = type.GetCustomAttributes(typeof(DefaultEditorAttribute), true).FirstOrDefault() as DefaultEditorAttribute;

                if (editorAttr != null)
                {
                    if (editorAttr.EditorType != null)
                    {
                        createEditorFunc = BuildConstructorDelegate(editorAttr.EditorType);
                    }
                }

                if (createEditorFunc == null)
                {
                    // Every pair is checked and the last assignable one wins. With the initial
                    // table, for example, an enum type matches only the Enum key and gets a
                    // ComboBoxEditor.
                    foreach (var pair in _DefaultEditors)
                    {
                        if (pair.Key.IsAssignableFrom(type))
                        {
                            createEditorFunc = pair.Value;
                        }
                    }
                }

                if (createEditorFunc == null)
                    createEditorFunc = () => new TextEditor();

                // The chosen delegate is cached, fallback included, so registering an editor later
                // for a base type no longer changes the result for this type.
                _DefaultEditors.Add(type, createEditorFunc);
            }

            var editor = createEditorFunc();
            // This runs on every call, so each new ComboBoxEditor for an enum gets its own array
            // of values.
            InitializeEditor(editor, type);

            return editor;
        }

        #endregion Public methods

        #region Internal members

        /// <summary>
        /// Example: typeof(int) is found in the table and gives 0. A struct such as Color gives its
        /// zeroed instance. A concrete class with a public parameterless constructor gives a new
        /// object. Interfaces, abstract classes and classes without such a constructor give null.
        /// </summary>
        internal static object GetDefaultValue(Type type)
        {
            if (_DefaultValues.ContainsKey(type))
            {
                return _DefaultValues[type];
            }

            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }

            if (type.IsClass && !type.IsAbstract)
            {
                var constructor = type.GetConstructor(Type.EmptyTypes);

                if (constructor != null)
                {
                    return constructor.Invoke(null);
                }
            }

            return null;
        }

        #endregion Internal members

        #region Private methods

        private static void InitializeEditor(PropertyEditorControl editor, Type type)
        {
            var comboBoxEditor = editor as ComboBoxEditor;

            if (comboBoxEditor != null)
            {
                if (type.IsEnum)
                {
                    var enumValues = Enum.GetValues(type);

                    // Enum.GetValues returns a typed array, and copying it into object[] gives
                    // boxed enum values that can be assigned to Values.
                    var objectValues = new object[enumValues.Length];
                    enumValues.CopyTo(objectValues, 0);

                    comboBoxEditor.Values = objectValues;
                }
            }
        }

        /// <summary>
        /// Compiles a new-expression into a delegate, so each later editor creation is a direct
        /// constructor call rather than a reflection invoke.
        /// </summary>
        private static Func<PropertyEditorControl> BuildConstructorDelegate(Type type)
        {
            return System.Linq.Expressions.Expression.Lambda<Func<PropertyEditorControl>>
                (
                System.Linq.Expressions.Expression.New(type.GetConstructor(Type.EmptyTypes)),
                new ParameterExpression[] { }
                ).Compile();
        }

        #endregion Private methods

    }
}
