namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using System;
    using System.Linq;
    using Infragistics.Models.Data;
    using Infragistics.Models.PropertyEditor;
    using Infragistics.Models.PropertyEditor.PropertyAttributes;
    using Infragistics.Prototypes.Documents.Views.Editors;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// Slider editor for edit the Opacity property of a view element.
    /// </summary>
    public class DesignTimeOpacitySliderEditor : Infragistics.Models.PropertyEditor.EditControls.SliderEditor
    {
        /// <summary>
        /// Value store.
        /// </summary>
        private readonly ViewDesignerServices _services;

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignTimeOpacitySliderEditor"/> class.
        /// </summary>
        /// <param name="services">Services.</param>
        public DesignTimeOpacitySliderEditor(ViewDesignerServices services)
            : base(true)
        {
            // Kept so ValueChanged can hand the services to the edited property, which needs them
            // in SetValue.
            this._services = services;
            this.MinValue = 0;
            this.MaxValue = 1;
            // With a 0 to 1 range, two decimal places give steps of 0.01; each small or large
            // change moves the slider by a fifth of the range.
            this.Precision = 2;
            this.SmallChange = 0.2;
            this.LargeChange = 0.2;
        }

        /// <summary>
        /// Called when the value property changes.
        /// </summary>
        protected override void ValueChanged()
        {
            EditableProperty editableProperty = this.Property as EditableProperty;
            if (editableProperty != null)
            {
                // The services are attached on every value change so SetValue has them before it
                // writes; without them SetValue does nothing.
                editableProperty.Services = _services;
            }

            base.ValueChanged();
        }

        /// <summary>
        /// Property being edited by the default editor.
        /// </summary>
        public class EditableProperty : EditablePropertyWithServices
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="EditableProperty"/> class.
            /// </summary>
            public EditableProperty()
            {
                this.Editor = new EditorAttribute(typeof(DesignTimeOpacitySliderEditor));
            }

            /// <summary>
            /// Gets the name of the property being edited.
            /// </summary>
            public override string Name
            {
                get { return Design.DesignTimeOpacityExtensionProperty.Name; }
            }

            /// <summary>
            /// Gets the type of the property being edited.
            /// </summary>
            public override Type PropertyType
            {
                get { return typeof(double); }
            }

            /// <summary>
            /// Gets the value associated with the object.
            /// </summary>
            /// <param name="obj">Object to get the value from.</param>
            /// <returns>Value from the object.</returns>
            public override object GetValue(object obj)
            {
                ViewElement element = obj as ViewElement;
                if (element == null)
                {
                    // Objects that are not view elements report full opacity, 1.0.
                    return 1.0;
                }

                return Design.GetDesignTimeOpacity(element);
            }

            /// <summary>
            /// Updates the value of the object with the new value.
            /// </summary>
            /// <remarks>
            /// <para class="note"><b>Note:</b> This method should only be called after calling <see cref="EditablePropertyBase.ConvertFrom(object, MetadataService)" />.</para>
            /// </remarks>
            /// <param name="obj">Object to update.</param>
            /// <param name="value">New value of the object.</param>
            public override void SetValue(object obj, object value)
            {
                // Without services the write is skipped silently and the element keeps its old
                // opacity.
                if (this.Services != null)
                {
                    ViewElement element = (ViewElement)obj;
                    // The change goes through the scene editor services rather than a direct set;
                    // the cast throws for objects that are not view elements.
                    this.Services.SceneEditorServices.UpdateViewObject(element, x => Design.SetDesignTimeOpacity(x, (double)value), null, true);
                }
            }

            /// <summary>
            /// Determines whether the specified object is defined for this instance.
            /// </summary>
            /// <param name="obj">Object to check if the property is defined on.</param>
            /// <returns><c>true</c> if the this instance is defined otherwise <c>false</c>.</returns>
            public override bool IsDefinedFor(object obj)
            {
                return obj is ViewElement;
            }

            /// <summary>
            /// Converts a property value from one type to another.
            /// </summary>
            /// <param name="value">Value to convert.</param>
            /// <param name="metadataService">Metadata service providing access to a type specific converter.</param>
            /// <returns>Converted value; <c>null</c> if the value passed in cannot be converted.</returns>
            public override object ConvertFrom(object value, MetadataService metadataService)
            {
                if (value is double)
                {
                    return value;
                }

                // Unlike most ConvertFrom methods, an unconvertible value falls back to 1.0, never
                // null, so a bad input resets to full opacity.
                return 1.0;
            }
        }
    }
}
