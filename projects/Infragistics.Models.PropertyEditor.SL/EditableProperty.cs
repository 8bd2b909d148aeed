using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// An editable property.
    /// </summary>
    public class EditableProperty : EditablePropertyBase
    {
        /// <summary>
        /// Caches the reflected property so the lookup by name runs only once.
        /// </summary>
        private PropertyInfo _property;

        /// <summary>
        /// Gets or sets the target selector.
        /// </summary>
        public Func<Object, Object> TargetSelector { get; set; }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public override Type PropertyType
        {
            get { return this.Property.PropertyType; }
        }

        /// <summary>
        /// Gets or sets the action to execute when the value needs to be set.
        /// </summary>
        public Action<Object, Object> OnSetValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether setting a data property to its default value resets it rather than storing the value.
        /// </summary>
        public Boolean RemoveValueOnDefault { get; set; }

        #region Property

        /// <summary>
        /// Looked up by Name on DeclaringType on first use. If no public property has that name,
        /// GetProperty returns null and the base reads and writes below fail. The nested subclasses
        /// override those members and do not rely on this lookup.
        /// </summary>
        private PropertyInfo Property
        {
            get { return _property ?? (_property = this.DeclaringType.GetProperty(this.Name)); }
        }

        #endregion

        #region Create

        /// <summary>
        /// Creates a new editable property.
        /// </summary>
        /// <typeparam name="TTarget">The type of the target.</typeparam>
        /// <typeparam name="TValue">The type of the value.</typeparam>
        /// <param name="getter">The function to get the value.</param>
        /// <param name="setter">The function to set the value.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="category">The category of the property.</param>
        /// <param name="column">The column of the property in the property grid.</param>
        /// <param name="row">The row of the property in the property grid.</param>
        /// <param name="columnSpan">The columnspan of the property in the property grid.</param>
        /// <param name="verticalAlignment">The vertical alignment of the property in the property grid.</param>
        /// <param name="horizontalAlignment">The horizontal alignment of the property in the property grid.</param>
        /// <param name="caption">The caption of the property.</param>
        /// <param name="description">The description of the property.</param>
        /// <param name="editorType">The type of the property editor.</param>
        /// <param name="createEditor">The function to create the editor.</param>
        /// <param name="editorStyle">The editor style.</param>
        /// <param name="validationFunction">The function to validate.</param>
        /// <param name="validationMessage">The validation message.</param>
        /// <param name="isEnabled">The function to determine whether the property is enabled.</param>
        /// <param name="isVisible">The function to determine whether the property is visible.</param>
        /// <param name="targetSelector">The target selector.</param>
        /// <returns>An editable property.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Intentionally")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "Accepted only in this case to simplify code")]
        public static EditableProperty Create<TTarget, TValue>(Func<TTarget, TValue> getter, Action<TTarget, TValue> setter,
                                                               String name, EditablePropertyCategory category, Int32 column = 0, Int32 row = 0,
                                                               Int32 columnSpan = 0, VerticalAlignment? verticalAlignment = null,
                                                               HorizontalAlignment? horizontalAlignment = null, String caption = null,
                                                               String description = null, Type editorType = null, Func<PropertyEditorControl> createEditor = null,
                                                               String editorStyle = null, Func<Object, IEnumerable<Object>, Boolean> validationFunction = null,
                                                               String validationMessage = null, Func<IEnumerable<Object>, Boolean> isEnabled = null,
                                                               Func<IEnumerable<Object>, Boolean> isVisible = null, Func<Object, Object> targetSelector = null,
                                                               String controlLabelOverride = null, Func<PropertyEditorControl> editor = null, String customEditTemplateName = null,
                                                               Int32? position = null, Int32? group = null, Func<PropertyEditorControl> editorSite = null,
                                                               String editorMapKey = null, Func<Object, Object> displaySource = null,
                                                               Func<PropertyEditorControl> controlFactory = null, String controlCachingKey = null)
        {
            // Properties built from a getter and a setter are always browsable and have no
            // dependencies. DeclaringType is not set for them, so the overrides below check the
            // target's type with TTarget instead.
            // The later names: controlLabelOverride is the label shown; editor, editorSite and controlFactory the factory;
            // customEditTemplateName, editorMapKey and controlCachingKey the style; position the row and group the column span of the grid
            // (BootstrapBox's "Highlight Hidden Rows" passes position 1, group 5 where its siblings pass row 1/2, columnSpan 5); displaySource the target selector.
            return Create(new GetSetEditableProperty<TTarget, TValue>(getter, setter), name, category, column, position ?? row, group ?? columnSpan,
                          verticalAlignment, horizontalAlignment, caption ?? controlLabelOverride, description, editorType, createEditor ?? editor ?? editorSite ?? controlFactory,
                          editorStyle ?? customEditTemplateName ?? editorMapKey ?? controlCachingKey, validationFunction, validationMessage, isEnabled, isVisible, targetSelector ?? displaySource, true, null);
        }

        /// <summary>
        /// Creates a new editable property.
        /// </summary>
        /// <param name="property">The data property to create the editable property for.</param>
        /// <param name="category">The category of the property.</param>
        /// <param name="column">The column of the property in the property grid.</param>
        /// <param name="row">The row of the property in the property grid.</param>
        /// <param name="columnSpan">The columnspan of the property in the property grid.</param>
        /// <param name="verticalAlignment">The vertical alignment of the property in the property grid.</param>
        /// <param name="horizontalAlignment">The horizontal alignment of the property in the property grid.</param>
        /// <param name="caption">The caption of the property.</param>
        /// <param name="description">The description of the property.</param>
        /// <param name="editorType">The type of the property editor.</param>
        /// <param name="createEditor">The function to create the editor.</param>
        /// <param name="editorStyle">The editor style.</param>
        /// <param name="validationFunction">The function to validate.</param>
        /// <param name="validationMessage">The validation message.</param>
        /// <param name="isEnabled">The function to determine whether the property is enabled.</param>
        /// <param name="isVisible">The function to determine whether the property is visible.</param>
        /// <param name="targetSelector">The target selector.</param>
        /// <param name="isBrowsable">Whether this property should be browsable.</param>
        /// <param name="propertyDependencies">Other properties this property depends on.</param>
        /// <returns>An editable property.</returns>
        public static EditableProperty Create(DataProperty property, EditablePropertyCategory category = null, Int32 column = 0, Int32 row = 0,
                                              Int32 columnSpan = 0, VerticalAlignment? verticalAlignment = null,
                                              HorizontalAlignment? horizontalAlignment = null, String caption = null,
                                              String description = null, Type editorType = null,
                                              Func<PropertyEditorControl> createEditor = null, 
                                              String editorStyle = null, Func<Object, IEnumerable<Object>, Boolean> validationFunction = null,
                                              String validationMessage = null, Func<IEnumerable<Object>, Boolean> isEnabled = null,
                                              Func<IEnumerable<Object>, Boolean> isVisible = null, Func<Object, Object> targetSelector = null
                                              , Boolean isBrowsable = true
                                              , String[] propertyDependencies = null
                                              , Int32? position = null, Int32? group = null, Func<PropertyEditorControl> editorSite = null
                                              , String editorMapKey = null, Boolean removeValueOnDefault = false, Func<Object, Object> displaySource = null
                                              , Type editor = null, Func<PropertyEditorControl> editorFactory = null, String propertyPeerName = null
                                              , Func<PropertyEditorControl> controlFactory = null, String controlCachingKey = null)
        {
            // The name comes from the data property. DeclaringType is set by the
            // DataPropertyEditableProperty constructor.
            // The later names as in the overload above (editor is the editor's type, editorFactory a factory, propertyPeerName
            // the style); removeValueOnDefault resets the property instead of storing its default.
            var editableProperty = Create(new DataPropertyEditableProperty(property), property.Name, category, column, position ?? row, group ?? columnSpan,
                          verticalAlignment, horizontalAlignment, caption, description, editorType ?? editor, createEditor ?? editorSite ?? editorFactory ?? controlFactory,
                          editorStyle ?? editorMapKey ?? propertyPeerName ?? controlCachingKey,
                          validationFunction, validationMessage, isEnabled, isVisible, targetSelector ?? displaySource, isBrowsable, propertyDependencies);
            editableProperty.RemoveValueOnDefault = removeValueOnDefault;
            return editableProperty;
        }
        
        /// <summary>
        /// Creates a new editable property.
        /// </summary>
        /// <param name="editableProperty">The editable property.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="category">The category of the property.</param>
        /// <param name="column">The column of the property in the property grid.</param>
        /// <param name="row">The row of the property in the property grid.</param>
        /// <param name="columnSpan">The columnspan of the property in the property grid.</param>
        /// <param name="verticalAlignment">The vertical alignment of the property in the property grid.</param>
        /// <param name="horizontalAlignment">The horizontal alignment of the property in the property grid.</param>
        /// <param name="caption">The caption of the property.</param>
        /// <param name="description">The description of the property.</param>
        /// <param name="editorType">The type of the property editor.</param>
        /// <param name="createEditor">The function to create the editor.</param>
        /// <param name="editorStyle">The editor style.</param>
        /// <param name="validationFunction">The function to validate.</param>
        /// <param name="validationMessage">The validation message.</param>
        /// <param name="isEnabled">The function to determine whether the property is enabled.</param>
        /// <param name="isVisible">The function to determine whether the property is visible.</param>
        /// <param name="targetSelector">The target selector.</param>
        /// <param name="isBrowsable">Whether this property should be browsable.</param>
        /// <param name="propertyDependencies">Other properties this property depends on.</param>
        /// <returns>An editable property.</returns>
        private static EditableProperty Create(EditableProperty editableProperty, String name, EditablePropertyCategory category, Int32 column = 0, Int32 row = 0,
                                               Int32 columnSpan = 0, VerticalAlignment? verticalAlignment = null,
                                               HorizontalAlignment? horizontalAlignment = null, String caption = null,
                                               String description = null, Type editorType = null, 
                                               Func<PropertyEditorControl> createEditor = null, 
                                               String editorStyle = null, Func<Object, IEnumerable<Object>, Boolean> validationFunction = null,
                                               String validationMessage = null, Func<IEnumerable<Object>, Boolean> isEnabled = null,
                                               Func<IEnumerable<Object>, Boolean> isVisible = null, Func<Object, Object> targetSelector = null,
                                               Boolean isBrowsable = true,
                                               String[] propertyDependencies = null)
        {
            // These four values are always overwritten. The optional values further down are
            // applied only when supplied, so otherwise the existing values stay.
            editableProperty.Name = name;
            editableProperty.Category = category;
            editableProperty.PropertyDependendcies = propertyDependencies;
            editableProperty.IsBrowsable = isBrowsable;

            // Unspecified alignments stay null rather than taking a default value. A column span
            // of 0 is stored as given.
            editableProperty.Position = new GridPosition
                {
                    Row = row,
                    Column = column,
                    ColumnSpan = columnSpan,
                    VerticalAlignment = verticalAlignment != null ? verticalAlignment.Value : (VerticalAlignment?) null,
                    HorizontalAlignment = horizontalAlignment != null ? horizontalAlignment.Value : (HorizontalAlignment?) null
                };

            // editorType takes precedence over createEditor. A style given without either still
            // produces an editor attribute with no editor type. With none of the three, Editor is
            // left untouched.
            if (editorType != null)
            {
                editableProperty.Editor = new EditorAttribute(editorType, editorStyle);
            }
            else if (createEditor != null)
            {
                editableProperty.Editor = new EditorAttribute(createEditor, editorStyle);
            }
            else if (!String.IsNullOrEmpty(editorStyle))
	        {
                editableProperty.Editor = new EditorAttribute((Type)null, editorStyle);
	        }

            if (isEnabled != null)
            {
                editableProperty.IsEnabledFunc = isEnabled;
            }

            if (isVisible != null)
            {
                editableProperty.IsVisibleFunc = isVisible;
            }

            // Only null keeps the existing caption or description; an empty string replaces it.
            if (caption != null)
            {
                editableProperty.Caption = caption;
            }

            if (description != null)
            {
                editableProperty.Description = description;
            }

            // A validation message is stored only together with a validation function, so a
            // message given alone is dropped.
            if (validationFunction != null)
            {
                editableProperty.ValidationAttribute =
                    new ValidationAttribute(validationFunction, validationMessage);
            }

            // Assigned unconditionally, so passing null clears any earlier selector.
            editableProperty.TargetSelector = targetSelector;

            return editableProperty;
        }

        #endregion Create

        /// <summary>
        /// Determines whether the editable property is defined for the given object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>Determines whether the editable property is defined for the given object.</returns>
        public override Boolean IsDefinedFor(Object obj)
        {
            // Tests the object itself without applying TargetSelector, unlike the nested
            // overrides. A null object gives false.
            return this.DeclaringType.IsInstanceOfType(obj);
        }

        /// <summary>
        /// Converts the given value to the type of the property.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="metadataService">The metadata service used for the conversion.</param>
        /// <returns>The converted value.</returns>
        public override Object ConvertFrom(Object value, IMetadataService metadataService)
        {
            // Conversion runs whenever the runtime type is not exactly PropertyType, so an
            // instance of a derived type is converted too. Null is returned unchanged.
            if (value != null && value.GetType() != this.PropertyType)
            {
                return metadataService.Convert(value, this.PropertyType);
            }

            return value;
        }

        /// <summary>
        /// Gets the value from the specified object.
        /// </summary>
        /// <param name="obj">The object to get the value from.</param>
        /// <returns>The value.</returns>
        public override Object GetValue(Object obj)
        {
            // The selector maps the selected object to the object that actually owns the property.
            if (this.TargetSelector != null)
            {
                obj = this.TargetSelector(obj);
            }

            return this.Property.GetValue(obj, null);
        }

        /// <summary>
        /// Sets the value to the given object.
        /// </summary>
        /// <param name="obj">The object to set the property to.</param>
        /// <param name="value">The value to set.</param>
        public override void SetValue(Object obj, Object value)
        {
            if (this.TargetSelector != null)
            {
                obj = this.TargetSelector(obj);
            }

            // The callback runs before the write, so it still sees the old value on the target. If
            // it throws, the value is not written.
            if (this.OnSetValue != null)
            {
                this.OnSetValue(obj, value);
            }

            this.Property.SetValue(obj, value, null);
        }

        /// <summary>
        /// A utility class to create editable properties from get/set actions.
        /// </summary>
        private class GetSetEditableProperty<TTarget, TValue> : EditableProperty
        {
            private readonly Func<TTarget, TValue> _getter;
            private readonly Action<TTarget, TValue> _setter;

            /// <summary>
            /// Initializes a new instance of <see cref="GetSetEditableProperty{TTarget,TValue}"/> class.
            /// </summary>
            /// <param name="getter">The value to get the property.</param>
            /// <param name="setter">The value to set the property.</param>
            public GetSetEditableProperty(Func<TTarget, TValue> getter, Action<TTarget, TValue> setter)
            {
                _getter = getter;
                _setter = setter;
            }

            /// <summary>
            /// Gets the type of the property.
            /// </summary>
            public override Type PropertyType
            {
                // The reported type is TValue, which is also the type the setter unboxes to.
                get { return typeof(TValue); }
            }

            /// <summary>
            /// Determines whether the editable property is defined for the given object.
            /// </summary>
            /// <param name="obj">The object.</param>
            /// <returns>Determines whether the editable property is defined for the given object.</returns>
            public override Boolean IsDefinedFor(Object obj)
            {
                if (TargetSelector != null)
                {
                    obj = TargetSelector(obj);
                }

                // A null target, or one of any other type, gives false.
                return obj is TTarget;
            }

            /// <summary>
            /// Gets the value from the specified object.
            /// </summary>
            /// <param name="obj">The object to get the value from.</param>
            /// <returns>The value.</returns>
            public override Object GetValue(Object obj)
            {
                if (TargetSelector != null)
                {
                    obj = TargetSelector(obj);
                }

                // The cast throws when the target is not a TTarget, so callers should check
                // IsDefinedFor first.
                return _getter((TTarget)obj);
            }

            /// <summary>
            /// Sets the value to the given object.
            /// </summary>
            /// <param name="obj">The object to set the property to.</param>
            /// <param name="value">The value to set.</param>
            public override void SetValue(object obj, object value)
            {
                if (this.TargetSelector != null)
                {
                    obj = this.TargetSelector(obj);
                }

                if (this.OnSetValue != null)
                {
                    this.OnSetValue(obj, value);
                }

                // Unboxing requires the exact type. For example, a boxed Int32 passed for a Double
                // property throws, and null throws for a value-type TValue. Values should
                // therefore go through ConvertFrom first.
                _setter((TTarget)obj, (TValue)value);
            }
        }

        /// <summary>
        /// A utility class for editable properties.
        /// </summary>
        private class DataPropertyEditableProperty : EditableProperty
        {
            private readonly DataProperty _dataProperty;

            /// <summary>
            /// Initializes a new instance of <see cref="DataPropertyEditableProperty"/> class.
            /// </summary>
            /// <param name="dataProperty">The data property.</param>
            public DataPropertyEditableProperty(DataProperty dataProperty)
            {
                _dataProperty = dataProperty;
                // The declaring type comes from the owner data type, so the inherited
                // DeclaringType checks work for data properties.
                DeclaringType = dataProperty.OwnerDataType.InstanceType;
            }

            /// <summary>
            /// Gets the type of the property.
            /// </summary>
            public override Type PropertyType
            {
                get { return _dataProperty.Type.InstanceType; }
            }

            /// <summary>
            /// Determines whether the editable property is defined for the given object.
            /// </summary>
            /// <param name="obj">The object.</param>
            /// <returns>Determines whether the editable property is defined for the given object.</returns>
            public override Boolean IsDefinedFor(Object obj)
            {
                if (TargetSelector != null)
                {
                    obj = TargetSelector(obj);
                }

                // Only data objects qualify. An extension property is accepted on any data object;
                // other data properties are accepted only on instances of the owner type.
                return obj is DataObject && (_dataProperty.IsExtension || DeclaringType.IsInstanceOfType(obj));
            }

            /// <summary>
            /// Gets the value from the specified object.
            /// </summary>
            /// <param name="obj">The object to get the value from.</param>
            /// <returns>The value.</returns>
            public override Object GetValue(Object obj)
            {
                if (TargetSelector != null)
                {
                    obj = TargetSelector(obj);
                }

                // The cast throws when the target is not a DataObject.
                return _dataProperty.GetValue((DataObject)obj);
            }

            /// <summary>
            /// Sets the value to the given object.
            /// </summary>
            /// <param name="obj">The object to set the property to.</param>
            /// <param name="value">The value to set.</param>
            public override void SetValue(object obj, object value)
            {
                if (this.TargetSelector != null)
                {
                    obj = this.TargetSelector(obj);
                }

                if (this.OnSetValue != null)
                {
                    this.OnSetValue(obj, value);
                }

                if (this.RemoveValueOnDefault && Object.Equals(value, _dataProperty.GetDefaultValue((DataObject)obj)))
                {
                    _dataProperty.Reset((DataObject)obj);
                    return;
                }

                _dataProperty.SetValue((DataObject)obj, value);
            }
        }
    }
}
