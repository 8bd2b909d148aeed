using System;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	/// <summary>
	/// Represents a slider editor for design time opacity values.
	/// </summary>
	public class DesignTimeOpacitySliderEditor : SliderEditor
	{
		private readonly ViewDesignerServices _services;

		/// <summary>
		/// Represents a slider editor for design time opacity values.
		/// </summary>
		/// <param name="services"></param>
		public DesignTimeOpacitySliderEditor(ViewDesignerServices services)
			: base(true /* isLiveUpdate */)
		{
			_services = services;

			// The value runs from 0 to 1 with two decimals. Small and large steps are both 0.2, so
			// five steps go from 0 to 1.
			this.MinValue = 0;
			this.MaxValue = 1;
			this.Precision = 2;
			this.SmallChange = 0.2;
			this.LargeChange = 0.2;
		}

		/// <summary>
		/// Passes the design services to the edited property before the value is applied.
		/// </summary>
		protected override void ValueChanged()
		{
			// Services must be attached before base.ValueChanged applies the value.
			// EditableProperty.SetValue does nothing while Services is null.
			var editableProperty = this.Property as EditableProperty;
			if (editableProperty != null)
				editableProperty.Services = _services;

			base.ValueChanged();
		}

		// not publicly exposed
		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "This is not going to be publicly exposed.")]
		public class EditableProperty : EditablePropertyWithServices
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="DesignTimeOpacitySliderEditor.EditableProperty"/> class.
			/// </summary>
			public EditableProperty()
			{
				// This ties the property to this slider type, so the panel builds a
				// DesignTimeOpacitySliderEditor for it.
				this.Editor = new Models.PropertyEditor.PropertyAttributes.EditorAttribute(typeof(DesignTimeOpacitySliderEditor));
			}

			/// <summary>
			/// Gets the name of this property.
			/// </summary>
			public override string Name { get { return Design.DesignTimeOpacityExtensionProperty.Name; } }

			/// <summary>
			/// Gets the type of this property.
			/// </summary>
			public override Type PropertyType { get { return typeof(double); } }

			/// <summary>
			/// Gets the value of this property for the specified object.
			/// </summary>
			/// <param name="obj">
			/// The object containing the property. It must be a <see cref="ViewElement"/>
			/// </param>
			/// <returns>A value of <see cref="PropertyType"/></returns>
			public override object GetValue(object obj)
			{
				var viewElement = obj as ViewElement;
				if (viewElement == null)
					return 1.0;

				return Design.GetDesignTimeOpacity(viewElement);
			}

			/// <summary>
			/// Sets the value of this property on the specified object.
			/// </summary>
			/// <param name="obj">
			/// The object containing the property. It must be a <see cref="ViewElement"/>
			/// </param>
			/// <param name="value">A value of <see cref="PropertyType"/></param>
			public override void SetValue(object obj, object value)
			{
				// don't process this if disposed
				if (this.Services != null)
				{
					// Unlike GetValue, this casts directly. A non-ViewElement object, or a value
					// that is not a boxed double, throws an InvalidCastException.
					var viewElement = (ViewElement)obj;

					// pass in true for setDirty since this needs to be a sync operation
					this.Services.SceneEditorServices.UpdateViewObject(viewElement, x => Design.SetDesignTimeOpacity(x, (double)value), setDirty: true);
				}
			}

			/// <summary>
			/// Returns true if this property is defined for the specified object.
			/// </summary>
			/// <param name="obj">The object to be examined.</param>
			public override bool IsDefinedFor(object obj)
			{
				// Only ViewElement instances expose this property, and null gives false.
				return obj is ViewElement;
			}

			/// <summary>
			/// Converts the given value to a value of <see cref="PropertyType"/>. Implementations must be tolerant
			/// of null references. Implementations may throw an exception if the conversion is not possible.
			/// </summary>
			/// <param name="value">The value to be converted.</param>
			/// <param name="metadataService">a <see cref="IMetadataService"/> instance</param>
			public override object ConvertFrom(object value, IMetadataService metadataService)
			{
				// Only a boxed double passes through. An int 0, a string or null all become 1.0
				// rather than being converted.
				if (value is double)
					return value;

				return 1.0;
			}
		}
	}
}
