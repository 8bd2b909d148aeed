namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    using System;
    using System.Linq;
    using Infragistics.Models.PropertyEditor;
    using Infragistics.Models.PropertyEditor.PropertyAttributes;
    using Infragistics.Prototypes.Documents.Views.Editors;
    using Infragistics.Prototypes.Documents.Views.Services;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;

    /// <summary>
    /// Editor for the scene's viewport.
    /// </summary>
    public class ViewportSizeEditor : CanvasSizeEditor
    {
        /// <summary>
        /// Minimum size for a width/height of the viewport box.
        /// </summary>
        private const int MinSize = 150;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewportSizeEditor"/> class.
        /// </summary>
        /// <param name="services">Services to provide the editor</param>
        public ViewportSizeEditor(ViewDesignerServices services)
            : base(services)
        {
        }

        /// <summary>
        /// When overridden in a derived class, returns the <see cref="T:System.Type"/> of the <see cref="P:Infragistics.Models.PropertyEditor.PropertyEditor.Control"/> property.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Type"/> containing <see cref="P:Infragistics.Models.PropertyEditor.PropertyEditor.Control"/> type.
        /// </returns>
        public override Type GetControlExpectedType()
        {
            return typeof(OptionalDimensions);
        }

        /// <summary>
        /// Build the numeric editor bound values.
        /// </summary>
        /// <returns>Bound values for the editors.</returns>
        protected override BoundValues BuildBoundsValues()
        {
            // The same minimum feeds both messages, so changing MinSize keeps the width and height
            // warnings in step with the enforced floor.
            return new BoundValues(SR.ViewportWidthTooSmall(MinSize), SR.ViewportHeightTooSmall(MinSize));
        }

        /// <summary>
        /// Update the underlying source with a new value.
        /// </summary>
        /// <param name="width">Whether the width editor updates or the height editor.</param>
        protected override void UpdateSource(bool width)
        {
            // Both dimensions share the 150 floor; the width flag picks which editor's value is
            // pushed to the source.
            Values.UpdateSource(new Dimensions(MinSize, MinSize), width);
        }

        /// <summary>
        /// Gets the width from the value.
        /// </summary>
        /// <returns>Width to display within the editor.</returns>
        protected override int GetWidthFromValue()
        {
            // A null or empty value shows as 0 rather than failing, so a viewport with no fixed
            // size reads as zero in both boxes.
            if (this.Value == null)
            {
                return 0;
            }

            // The cast is safe only because GetControlExpectedType declares OptionalDimensions as
            // the control type.
            OptionalDimensions value = (OptionalDimensions)this.Value;
            if (!value.HasValue)
            {
                return 0;
            }

            return value.Value.Width;
        }

        /// <summary>
        /// Gets the height from the value.
        /// </summary>
        /// <returns>Height to display within the editor.</returns>
        protected override int GetHeightFromValue()
        {
            // Mirrors GetWidthFromValue: null or no value shows 0.
            if (this.Value == null)
            {
                return 0;
            }

            OptionalDimensions value = (OptionalDimensions)this.Value;
            if (!value.HasValue)
            {
                return 0;
            }

            return value.Value.Height;
        }

        /// <summary>
        /// Create the value for this editor.
        /// </summary>
        /// <returns>Create the value object.</returns>
        protected override object CreateValue()
        {
            // Always produces a set value, so editing either box turns an unsized viewport into a
            // fixed size built from both current numbers.
            return new OptionalDimensions() { Value = new Dimensions(this.Values.Width, this.Values.Height) };
        }

        /// <summary>
        /// Provides a property editor to edit viewport size.
        /// </summary>
        public class ViewportSizeEditableProperty : EditablePropertyWithServices
        {
            /// <summary>
            /// Name of the property being edited.
            /// </summary>
            public const string PropertyName = "ViewportSizeEditableProperty";

            /// <summary>
            /// Initializes a new instance of the <see cref="ViewportSizeEditableProperty"/> class.
            /// </summary>
            public ViewportSizeEditableProperty()
            {
                this.Editor = new EditorAttribute(typeof(ViewportSizeEditor));
            }

            /// <summary>
            /// Gets the name of the property being edited.
            /// </summary>
            public override string Name
            {
                get { return PropertyName; }
            }

            /// <summary>
            /// Gets the type of the property being edited.
            /// </summary>
            public override Type PropertyType
            {
                get { return typeof(OptionalDimensions); }
            }

            /// <summary>
            /// Gets the value associated with the object.
            /// </summary>
            /// <param name="obj">Object to get the value from.</param>
            /// <returns>Value from the object.</returns>
            public override object GetValue(object obj)
            {
                Viewbox view = obj as Viewbox;
                if (view == null)
                {
                    // Objects that are not a Viewbox report an empty size rather than null, so the
                    // editor shows 0 by 0.
                    return OptionalDimensions.Empty;
                }

                return view.Size;
            }

            /// <summary>
            /// Updates the value of the object with the new value.
            /// </summary>
            /// <remarks>
            /// <para class="note"><b>Note:</b> This method should only be called after calling <see cref="EditablePropertyBase.ConvertFrom(object, MetadataService)"/>.</para>
            /// </remarks>
            /// <param name="obj">Object to update.</param>
            /// <param name="value">New value of the object.</param>
            public override void SetValue(object obj, object value)
            {
                Viewbox scene = obj as Viewbox;
                // The cast runs before the guard, so a value that is not OptionalDimensions throws
                // even when the target is not a Viewbox; ConvertFrom is expected to have filtered
                // it.
                OptionalDimensions size = (OptionalDimensions)value;
                // Without services there is no way to change the viewport, so the call does
                // nothing.
                if (scene == null || Services == null)
                {
                    return;
                }

                if (size.HasValue)
                {
                    // The first argument is false for a fixed size taken from the value.
                    Services.PageViewportServices.ChangeViewportSize(false, size.Value.Width, size.Value.Height, false);
                }
                else
                {
                    // An empty value passes true with zero sizes; the zeros are placeholders and
                    // carry no size.
                    Services.PageViewportServices.ChangeViewportSize(true, 0, 0, false);
                }
            }

            /// <summary>
            /// Determines whether the specified object is defined for this instance.
            /// </summary>
            /// <param name="obj">Object to check if the property is defined on.</param>
            /// <returns><c>true</c> if the this instance is defined otherwise <c>false</c>.</returns>
            public override bool IsDefinedFor(object obj)
            {
                return obj is Viewbox;
            }

            /// <summary>
            /// Converts a property value from one type to another.
            /// </summary>
            /// <param name="value">Value to convert.</param>
            /// <param name="metadataService">Metadata service providing access to a type specific converter.</param>
            /// <returns>Converted value; <c>null</c> if the value passed in cannot be converted.</returns>
            public override object ConvertFrom(object value, MetadataService metadataService)
            {
                if (value is OptionalDimensions)
                {
                    return value;
                }

                // Only OptionalDimensions pass through; anything else returns null to signal a
                // failed conversion.
                return null;
            }
        }
    }
}
