/*
 * Describes a bordered content view model whose five appearance values (border thickness, border
 * color, padding, corner radius and opacity) are registered with the data framework as
 * DataProperty objects on one dynamic DataType. Static initialization builds that type, the
 * properties and design descriptions for four of them, and the instance constructor then applies
 * the defaults through the public setters. The framework reaches the values by GetValue and
 * SetValue, which pick a property by name length and then by identity, and otherwise defer to the
 * base class. WriteValues writes the five fields before the base class writes its own.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Clone;

using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// Represents a bordered content object.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class BorderedContent : Content
	{
		/// <summary>
		/// Represents the dynamic type for the <see cref="Infragistics.Prototypes.Model.Views.BorderedContent"/> type.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views", "BorderedContent", global::Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(BorderedContent), typeof(global::Infragistics.Prototypes.Model.Views.Content), null, (type) => new BorderedContent(), LoadTypeMembers, null);

		#region Bubble Property Definitions

		/// <summary>
		/// Represents the <see cref="Infragistics.Prototypes.Model.Views.BorderedContent.BorderThickness"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty BorderThicknessProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "BorderThickness", Infragistics.Prototypes.Model.Views.Primitives.ThicknessDataType.Instance, CreateBorderThicknessPropertyDefaultValue());

		/// <summary>
		/// Represents the <see cref="Infragistics.Prototypes.Model.Views.BorderedContent.BorderColor"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty BorderColorProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "BorderColor", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, System.Windows.Media.Color.FromArgb(255, 102, 102, 102));

		/// <summary>
		/// Represents the <see cref="Infragistics.Prototypes.Model.Views.BorderedContent.Padding"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty PaddingProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Padding", Infragistics.Prototypes.Model.Views.Primitives.ThicknessDataType.Instance, CreatePaddingPropertyDefaultValue());

		/// <summary>
		/// Represents the <see cref="Infragistics.Prototypes.Model.Views.BorderedContent.CornerRadius"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty CornerRadiusProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "CornerRadius", Infragistics.Prototypes.Model.Views.Primitives.CornerRadiusDataType.Instance, CreateCornerRadiusPropertyDefaultValue());

		/// <summary>
		/// Represents the <see cref="Infragistics.Prototypes.Model.Views.BorderedContent.Opacity"/> property.
		/// </summary>
		public static readonly global::Infragistics.Models.Data.DataProperty OpacityProperty = global::Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Opacity", typeof(double), 1.0);

		#endregion

		#region Bubble Field Declarations

		/// <summary>
		/// Backing fields read by the getters, GetValue and WriteValues; they hold C# defaults
		/// (zeros, and a color whose four channels are 0) until Initialize runs.
		/// </summary>
		private System.Windows.Thickness _borderThickness;
		private System.Windows.Media.Color _borderColor;
		private System.Windows.Thickness _padding;
		private System.Windows.CornerRadius _cornerRadius;
		private double _opacity;

		#endregion

		#region Constructor

		/// <summary>
		/// C# runs the static field initializers before this body, so the four properties given
		/// metadata here already exist; Opacity receives no design metadata in this constructor.
		/// </summary>
		static BorderedContent()
		{
			// Capacity 1 matches the single AddMetadata call that follows for the same property;
			// each of the four blocks repeats this pair.
			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
			global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata borderThicknessMetadata = new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			borderThicknessMetadata.Description = SR.BorderThickness;
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(BorderThicknessProperty, borderThicknessMetadata);

			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(BorderColorProperty, 1);
			global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata borderColorMetadata = new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			borderColorMetadata.Description = SR.BorderColor;
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(BorderColorProperty, borderColorMetadata);

			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(PaddingProperty, 1);
			global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata paddingMetadata = new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			paddingMetadata.Description = SR.Padding;
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(PaddingProperty, paddingMetadata);

			global::Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
			global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata cornerRadiusMetadata = new global::Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			// The description for CornerRadius comes from SR.CornerRounding, not from a member
			// sharing the property's name.
			cornerRadiusMetadata.Description = SR.CornerRounding;
			global::Infragistics.Models.Data.DataObjectImpl.AddMetadata(CornerRadiusProperty, cornerRadiusMetadata);
		}

		/// <summary>
		/// Initializes a new instance of <see cref="Infragistics.Prototypes.Model.Views.BorderedContent"/>.
		/// </summary>
		public BorderedContent()
		{
			// Brings this instance's fields from their C# defaults to the same defaults the
			// DataProperty definitions declare.
			Initialize();
		}

		#endregion

		#region Type Member Initialization

		private static void LoadTypeMembers(global::Infragistics.Models.Data.DataType type,
			global::Infragistics.Models.Data.DataCollection<global::Infragistics.Models.Data.DataMember> collection)
		{
			// Capacity 5 equals the number of Add calls below; only the properties declared on
			// this type are listed, in this order.
			collection.Capacity = 5;
			collection.Add(global::Infragistics.Prototypes.Model.Views.BorderedContent.BorderThicknessProperty);
			collection.Add(global::Infragistics.Prototypes.Model.Views.BorderedContent.BorderColorProperty);
			collection.Add(global::Infragistics.Prototypes.Model.Views.BorderedContent.PaddingProperty);
			collection.Add(global::Infragistics.Prototypes.Model.Views.BorderedContent.CornerRadiusProperty);
			collection.Add(global::Infragistics.Prototypes.Model.Views.BorderedContent.OpacityProperty);
		}
		
		#endregion

		#region DynamicModel Implementation

		/// <summary>
		/// Returns the dynamic type of this instance.
		/// </summary>
		/// <returns>The dynamic type of this instance.</returns>
		public override global::Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes the property values of this instance to the stream.
		/// </summary>
		/// <param name="writer">The stream writer.</param>
		protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			// Value fields go out through WriteObject and the double through WriteDouble; this
			// type's five values are written before base.WriteValues adds the inherited ones.
			writer.WriteObject(global::Infragistics.Prototypes.Model.Views.BorderedContent.BorderThicknessProperty, _borderThickness);
			writer.WriteObject(global::Infragistics.Prototypes.Model.Views.BorderedContent.BorderColorProperty, _borderColor);
			writer.WriteObject(global::Infragistics.Prototypes.Model.Views.BorderedContent.PaddingProperty, _padding);
			writer.WriteObject(global::Infragistics.Prototypes.Model.Views.BorderedContent.CornerRadiusProperty, _cornerRadius);
			writer.WriteDouble(global::Infragistics.Prototypes.Model.Views.BorderedContent.OpacityProperty, _opacity);

			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value of the specified property. For internal use by the framework only.
		/// </summary>
		/// <param name="prop">The property for which to retrieve the value.</param>
		/// <param name="createDefaultInstance">Whether to instantiate a new default instance for this property if the property has not been explicitly assigned a value.</param>
		/// <returns>The property value.</returns>
		protected override object GetValue(global::Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
			// Name length is a cheap first filter and reference equality settles the match; for
			// example "Opacity" has 7 characters, so it is checked against Padding and then
			// Opacity, while "BorderThickness" goes straight to case 15.
			switch (prop.Name.Length)
			{
				case 7:
					if (prop == global::Infragistics.Prototypes.Model.Views.BorderedContent.PaddingProperty)
						return Padding;
					if (prop == global::Infragistics.Prototypes.Model.Views.BorderedContent.OpacityProperty)
						return Opacity;
					break;
				case 11:
					if (prop == global::Infragistics.Prototypes.Model.Views.BorderedContent.BorderColorProperty)
						return BorderColor;
					break;
				case 12:
					if (prop == global::Infragistics.Prototypes.Model.Views.BorderedContent.CornerRadiusProperty)
						return CornerRadius;
					break;
				case 15:
					if (prop == global::Infragistics.Prototypes.Model.Views.BorderedContent.BorderThicknessProperty)
						return BorderThickness;
					break;
			}
			
			// Reached for any property not declared on this type, including one whose name length
			// matches a case but is a different DataProperty instance.
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of the specified property. For internal use by the framework only.
		/// </summary>
		/// <param name="prop">The property for which to set the value.</param>
		/// <param name="value">The value to set.</param>
		protected override void SetValue(global::Infragistics.Models.Data.DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 7:
					if (prop == global::Infragistics.Prototypes.Model.Views.BorderedContent.PaddingProperty)
					{
						// Unboxing cast: value must be a boxed Thickness, so a null value throws
						// NullReferenceException and a value of another type throws
						// InvalidCastException; the other cases below behave the same way for
						// their types.
						Padding = (System.Windows.Thickness) value;
						return;
					}
					if (prop == global::Infragistics.Prototypes.Model.Views.BorderedContent.OpacityProperty)
					{
						Opacity = (double) value;
						return;
					}
					break;
				case 11:
					if (prop == global::Infragistics.Prototypes.Model.Views.BorderedContent.BorderColorProperty)
					{
						BorderColor = (System.Windows.Media.Color) value;
						return;
					}
					break;
				case 12:
					if (prop == global::Infragistics.Prototypes.Model.Views.BorderedContent.CornerRadiusProperty)
					{
						CornerRadius = (System.Windows.CornerRadius) value;
						return;
					}
					break;
				case 15:
					if (prop == global::Infragistics.Prototypes.Model.Views.BorderedContent.BorderThicknessProperty)
					{
						BorderThickness = (System.Windows.Thickness) value;
						return;
					}
					break;
			}
			
			// Properties not handled above are passed to the base class, as in GetValue.
			base.SetValue(prop, value);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Because every assignment goes through a setter that skips equal values, and the fields
		/// start at zero, the three zero-valued assignments leave the fields as they are without
		/// calling the framework; only BorderColor (255,102,102,102 differs from all zeros) and
		/// Opacity (1.0 differs from 0.0) reach DataObjectImpl.SetValue.
		/// </summary>
		private void Initialize()
		{
			// These zero values match the factories below, so instance defaults agree with the
			// DataProperty defaults.
			System.Windows.Thickness defaultValueBorderThickness = new System.Windows.Thickness(0.0);
			System.Windows.Thickness defaultValuePadding = new System.Windows.Thickness(0.0);
			System.Windows.CornerRadius defaultValueCornerRadius = new System.Windows.CornerRadius(0.0);

			BorderThickness = defaultValueBorderThickness;
			BorderColor = System.Windows.Media.Color.FromArgb(255, 102, 102, 102);
			Padding = defaultValuePadding;
			CornerRadius = defaultValueCornerRadius;
			Opacity = 1.0;
		}
		
		/// <summary>
		/// Thickness(0.0) sets all four sides to 0; the result is the default passed to
		/// DataProperty.Create for BorderThickness.
		/// </summary>
		private static System.Windows.Thickness CreateBorderThicknessPropertyDefaultValue()
		{
			System.Windows.Thickness defaultValue = new System.Windows.Thickness(0.0);
			return defaultValue;
		}
		
		/// <summary>
		/// Same uniform zero Thickness, used as the declared default of PaddingProperty.
		/// </summary>
		private static System.Windows.Thickness CreatePaddingPropertyDefaultValue()
		{
			System.Windows.Thickness defaultValue = new System.Windows.Thickness(0.0);
			return defaultValue;
		}
		
		/// <summary>
		/// CornerRadius(0.0) sets all four corners to 0, used as the declared default of
		/// CornerRadiusProperty.
		/// </summary>
		private static System.Windows.CornerRadius CreateCornerRadiusPropertyDefaultValue()
		{
			System.Windows.CornerRadius defaultValue = new System.Windows.CornerRadius(0.0);
			return defaultValue;
		}
		
		#endregion

		#region Bubbles Property Implementations

		/// <summary>
		/// Sets and retrieves the thickness of the outer border.
		/// </summary>
		public System.Windows.Thickness BorderThickness
		{
			get { return _borderThickness; }
			set
			{
				// Thickness equality compares all four sides, so assigning an equal value makes no
				// framework call.
				if (_borderThickness != value)
				{
					// The backing field is passed by reference; the shown code never assigns it
					// directly, so this call is the only path by which a new value is stored.
					global::Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.BorderedContent.BorderThicknessProperty, value, null, ref _borderThickness);
				}
			}
		}

		/// <summary>
		/// Sets and retrieves the color of the border.
		/// </summary>
		public System.Windows.Media.Color BorderColor
		{
			get { return _borderColor; }
			set
			{
				// Color equality compares the channel values, so reassigning the same color is a
				// no-op.
				if (_borderColor != value)
				{
					global::Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.BorderedContent.BorderColorProperty, value, null, ref _borderColor);
				}
			}
		}

		/// <summary>
		/// Sets and retrieves the padding.
		/// </summary>
		public System.Windows.Thickness Padding
		{
			get { return _padding; }
			set
			{
				if (_padding != value)
				{
					global::Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.BorderedContent.PaddingProperty, value, null, ref _padding);
				}
			}
		}

		/// <summary>
		/// Sets and retrieves the corner radius of the border.
		/// </summary>
		public System.Windows.CornerRadius CornerRadius
		{
			get { return _cornerRadius; }
			set
			{
				// Compares all four corner values before handing the change to the framework.
				if (_cornerRadius != value)
				{
					global::Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.BorderedContent.CornerRadiusProperty, value, null, ref _cornerRadius);
				}
			}
		}

		/// <summary>
		/// Sets and retrieves the opacity of this element.
		/// </summary>
		public double Opacity
		{
			get { return _opacity; }
			set
			{
				// Uses double inequality, so assigning NaN when the field already holds NaN still
				// calls SetValue, since NaN never equals itself.
				if (_opacity != value)
				{
					global::Infragistics.Models.Data.DataObjectImpl.SetValue(this, global::Infragistics.Prototypes.Model.Views.BorderedContent.OpacityProperty, value, null, ref _opacity);
				}
			}
		}

		#endregion
	}
}
