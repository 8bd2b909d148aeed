using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents a button that can contain text
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Button : Text
	{
		
		/// <summary>
		/// Identifies the <see cref="DataType"/> instance defined by the <see cref="Button"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance =
			new DataType(
				containingNamespace: "Infragistics.Prototypes.Model.Views.Controls",
				name: "Button",
				kind: DataTypeKind.Class,
				nativeType: typeof(Button),
				baseType: typeof(Text),
				directBaseTypes: null,
				createInstance: t => (object)new Button(),
				loadMembers: LoadTypeMembers,
				writeType: null);
	
	
		/// <summary>
		/// Define the <see cref="string"/> data property
		/// exposed through the <see cref="DataType.Members"/> collection of the <see cref="DataType"/>
		/// instance that is provided through the <see cref="Button.GetDataType"/> method
		/// for the <see cref="Infragistics.Prototypes.Model.Views.Controls.Button"/> type.
		/// </summary>
		public static readonly DataProperty TextProperty = DataProperty.Create(
				DataTypeInstance,
				"Text",
				typeof(string),
				string.Empty);
		

		/// <summary>
		/// Define the <see cref="Color"/> data property
		/// exposed through the <see cref="DataType.Members"/> collection of the <see cref="DataType"/>
		/// instance that is provided through the <see cref="Button.GetDataType"/> method
		/// for the <see cref="Infragistics.Prototypes.Model.Views.Controls.Button"/> type.
		/// </summary>
		public static readonly DataProperty BackgroundProperty = DataProperty.Create(
				DataTypeInstance,
				"Background",
				ColorDataType.Instance,
				(Button obj) => GetDefaultBackgroundFor(obj));
	
		/// <summary>
		/// The default is read from the instance through a virtual method, so a subclass that
		/// overrides GetDefaultBackground changes this property's default too. The static wrapper
		/// gives DataProperty.Create a delegate that takes a Button.
		/// </summary>
		private static Color GetDefaultBackgroundFor(Button obj)
			{
			return obj.GetDefaultBackground();
			}
			

		/// <summary>
		/// Define the <see cref="Color"/> data property
		/// exposed through the <see cref="DataType.Members"/> collection of the <see cref="DataType"/>
		/// instance that is provided through the <see cref="Button.GetDataType"/> method
		/// for the <see cref="Infragistics.Prototypes.Model.Views.Controls.Button"/> type.
		/// </summary>
		public static readonly DataProperty BorderColorProperty = DataProperty.Create(
				DataTypeInstance,
				"BorderColor",
				ColorDataType.Instance,
				(Button obj) => GetDefaultBorderColorFor(obj));
	
		/// <summary>
		/// Same pattern as the background default: the virtual GetDefaultBorderColor decides the
		/// value per instance.
		/// </summary>
		private static Color GetDefaultBorderColorFor(Button obj)
			{
			return obj.GetDefaultBorderColor();
			}
			

		/// <summary>
		/// Define the <see cref="CornerRadius"/> data property
		/// exposed through the <see cref="DataType.Members"/> collection of the <see cref="DataType"/>
		/// instance that is provided through the <see cref="Button.GetDataType"/> method
		/// for the <see cref="Infragistics.Prototypes.Model.Views.Controls.Button"/> type.
		/// </summary>
		public static readonly DataProperty CornerRadiusProperty = DataProperty.Create(
				DataTypeInstance,
				"CornerRadius",
				CornerRadiusDataType.Instance,
				(Button obj) => GetDefaultCornerRadiusFor(obj));
	
		/// <summary>
		/// Same pattern: the virtual GetDefaultCornerRadius decides the value per instance.
		/// </summary>
		private static CornerRadius GetDefaultCornerRadiusFor(Button obj)
			{
			return obj.GetDefaultCornerRadius();
			}
			

		/// <summary>
		/// Define the <see cref="Thickness"/> data property
		/// exposed through the <see cref="DataType.Members"/> collection of the <see cref="DataType"/>
		/// instance that is provided through the <see cref="Button.GetDataType"/> method
		/// for the <see cref="Infragistics.Prototypes.Model.Views.Controls.Button"/> type.
		/// </summary>
		public static readonly DataProperty BorderThicknessProperty = DataProperty.Create(
				DataTypeInstance,
				"BorderThickness",
				ThicknessDataType.Instance,
				(Button obj) => GetDefaultBorderThicknessFor(obj));
	
		/// <summary>
		/// Same pattern: the virtual GetDefaultBorderThickness decides the value per instance.
		/// </summary>
		private static Thickness GetDefaultBorderThicknessFor(Button obj)
			{
			return obj.GetDefaultBorderThickness();
			}
			
		private string _text;
				private Color _background;
				private Color _borderColor;
				private CornerRadius _cornerRadius;
				private Thickness _borderThickness;
		
		/// <inheritdoc />
		public override bool HasDefaultText 
			{
			get 
				{
				// This compares against the localized default text, not string.Empty. A button
				// built only by the constructor has empty text and reports false. Only LoadDefault
				// makes this true.
				return this.Text == SR.ButtonDefaultText;
				}
			}
			
		/// <summary>
/// Gets the default background for the button.
/// </summary>
		protected virtual Color GetDefaultBackground()
			{
			// Fully opaque grey, because all three channels are equal. The border default below
			// uses 185 per channel, so the border is darker than the fill.
			return Color.FromArgb(255, 249, 249, 249);
			}
			
		/// <summary>
/// Gets the default border color for the button.
/// </summary>
		protected virtual Color GetDefaultBorderColor()
			{
			return Color.FromArgb(255, 185, 185, 185);
			}
			
		/// <summary>
/// Gets the default corner radius for the button.
/// </summary>
		protected virtual CornerRadius GetDefaultCornerRadius()
			{
			// A radius of 0 gives square corners.
			return new CornerRadius(0);
			}
			
		/// <summary>
/// Gets the default border thickness for the button.
/// </summary>
		protected virtual Thickness GetDefaultBorderThickness()
			{
			// A uniform thickness of 1 on every side.
			return new Thickness(1);
			}
			
		/// <summary>
		/// The constructor leaves Text empty. This sets the localized default text only for a
		/// button added from the toolbox.
		/// </summary>
		private static void LoadDefault(DataObject dataObject)
			{
			Button obj = (Button)(object)dataObject;
// Initialize properties to default values when loading from the toolbox.

obj.Text = SR.ButtonDefaultText;

			}
    /// <summary>
    /// Each SetMetadataCapacity(…, 1) is matched by exactly one AddMetadata for the same member. If
    /// a second metadata object is added for a member, raise its capacity.
    /// </summary>
    static Button()
    {

// Cache the metadata capacity of each member that has design metadata
// to avoid resizing the underlying array when the metadata is added.
DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
    var metadata = new ControlDesignMetadata();
// Width and Height are the designer size metadata: 80 by 35.
metadata.Width = 80;
metadata.Height = 35;
metadata.Index = 9; 
metadata.Category = ControlCategory.CommonContent;
metadata.LoadDefault = LoadDefault;

var col = metadata.SearchTerms;
			// Capacity 1 matches the single search term. Raise it when adding terms.
			col.Capacity = 1;
			col.Add("Command");


// Points the designer at the property that holds the button's editable text.
metadata.TextProperty = TextProperty;
			
metadata.DefaultEvent = Control.ClickEvent;

metadata.SupportsResponsive = true;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
    var cornerRadiusMetadata = new PropertyDesignMetadata();
cornerRadiusMetadata.Description = SR.CornerRounding;
			DataObjectImpl.AddMetadata(CornerRadiusProperty, cornerRadiusMetadata);

DataObjectImpl.SetMetadataCapacity(BorderThicknessProperty, 1);
    var borderThicknessMetadata = new PropertyDesignMetadata();
borderThicknessMetadata.Description = SR.BorderThickness;
			DataObjectImpl.AddMetadata(BorderThicknessProperty, borderThicknessMetadata);

    }

		/// <summary> 
		/// Initializes a new instance of the <see cref="Button"/> class.
		/// </summary>
		public Button()
			{
			this.Initialize();
			}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
			{
    // Capacity 5 equals the number of Add calls below. Keep the two in step when adding or
    // removing a property.
    collection.Capacity = 5;
    collection.Add(TextProperty);
		collection.Add(BackgroundProperty);
		collection.Add(BorderColorProperty);
		collection.Add(CornerRadiusProperty);
		collection.Add(BorderThicknessProperty);
			}

		/// <inheritdoc />
		public override DataType GetDataType()
			{
			return DataTypeInstance;
			}

		/// <inheritdoc />
		/// <param name="writer">The writer to which values are written.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
			{
    // Writes the backing fields directly, not through the properties, and then lets the base write
    // its own values.
    writer.WriteString(TextProperty, this._text);

    writer.WriteObject(BackgroundProperty, this._background);

    writer.WriteObject(BorderColorProperty, this._borderColor);

    writer.WriteObject(CornerRadiusProperty, this._cornerRadius);

    writer.WriteObject(BorderThicknessProperty, this._borderThickness);

				base.WriteValues(writer);
			}

		/// <inheritdoc />
		/// <param name="prop">The <see cref="DataProperty"/> corresponding to the property for which to return a value.</param>
		/// <param name="createDefaultInstance">If true, a default instance will created if the property holds a value type. If false, returns null.</param>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
			{
			// The name length is a cheap first filter, and the reference check decides. "Text" is
			// 4, "Background" 10, "BorderColor" 11, "CornerRadius" 12 and "BorderThickness" 15.
			// Renaming a property means updating its case label, or it silently falls through to
			// the base.
			switch (prop.Name.Length)
				{
				case 4:
					 // Identity comparison, not name equality: any other property with the same
					 // name length breaks out of the switch and reaches base.GetValue.
					 if ((object)prop == (object)TextProperty)
						{
						return this.Text;
						}
					
					break;
		case 10:
					 if ((object)prop == (object)BackgroundProperty)
						{
						return this.Background;
						}
					
					break;
		case 11:
					 if ((object)prop == (object)BorderColorProperty)
						{
						return this.BorderColor;
						}
					
					break;
		case 12:
					 if ((object)prop == (object)CornerRadiusProperty)
						{
						return this.CornerRadius;
						}
					
					break;
		case 15:
					 if ((object)prop == (object)BorderThicknessProperty)
						{
						return this.BorderThickness;
						}
					
					break;

				}

			return base.GetValue(prop, createDefaultInstance);
			}
			
		/// <inheritdoc />
		/// <param name="prop">The <see cref="DataProperty"/> instance corresponding to the property for which to assign a value.</param>
		/// <param name="value">The value to be assigned to the property.</param>
		protected override void SetValue(DataProperty prop, object value)
			{
			// Uses the same length-then-identity dispatch as GetValue. The cast throws if the
			// value is not of the property's type.
			switch (prop.Name.Length)
				{
				case 4:
					if ((object)prop == (object)TextProperty)
						{
						this.Text = (string)value;
						return;
						}

				break;

case 10:
					if ((object)prop == (object)BackgroundProperty)
						{
						this.Background = (Color)value;
						return;
						}

				break;

case 11:
					if ((object)prop == (object)BorderColorProperty)
						{
						this.BorderColor = (Color)value;
						return;
						}

				break;

case 12:
					if ((object)prop == (object)CornerRadiusProperty)
						{
						this.CornerRadius = (CornerRadius)value;
						return;
						}

				break;

case 15:
					if ((object)prop == (object)BorderThicknessProperty)
						{
						this.BorderThickness = (Thickness)value;
						return;
						}

				break;

				}

			base.SetValue(prop, value);
			}

		/// <summary>
		/// Runs inside the constructor and calls virtual methods. A subclass override therefore
		/// runs before that subclass's constructor body, and may only rely on fields set by
		/// initializers.
		/// </summary>
		private void Initialize()
			{
			this.Text = string.Empty;
		
			this.Background = GetDefaultBackground();
		

			this.BorderColor = GetDefaultBorderColor();
		

			this.CornerRadius = GetDefaultCornerRadius();
		

			this.BorderThickness = GetDefaultBorderThickness();
		
			}
		
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public string Text
			{
			get 
				{
				return this._text;
				}			
				set
				{
				// An equal value returns early, so neither validation nor DataObjectImpl.SetValue
				// runs for a no-op assignment.
				if (this._text != value)
					{
					DataObjectImpl.ValidateStringValue(value, "Text");
					DataObjectImpl.SetValue(this, TextProperty, value, null, ref this._text);
					}
				}
			}
		
		/// <summary>
		/// Gets or sets the background.
		/// </summary>
		public Color Background
			{
			get 
				{
				return this._background;
				}			
				set
				{
				if (this._background != value)
					{
					DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref this._background);
					}
				}
			}
		
		/// <summary>
		/// Gets or sets the border color.
		/// </summary>
		public Color BorderColor
			{
			get 
				{
				return this._borderColor;
				}			
				set
				{
				if (this._borderColor != value)
					{
					DataObjectImpl.SetValue(this, BorderColorProperty, value, null, ref this._borderColor);
					}
				}
			}
		
		/// <summary>
		/// Gets or sets the corner radius.
		/// </summary>
		public CornerRadius CornerRadius
			{
			get 
				{
				return this._cornerRadius;
				}			
				set
				{
				if (this._cornerRadius != value)
					{
					DataObjectImpl.SetValue(this, CornerRadiusProperty, value, null, ref this._cornerRadius);
					}
				}
			}
		
		/// <summary>
		/// Gets or sets the border thickness.
		/// </summary>
		public Thickness BorderThickness
			{
			get 
				{
				return this._borderThickness;
				}			
				set
				{
				if (this._borderThickness != value)
					{
					DataObjectImpl.SetValue(this, BorderThicknessProperty, value, null, ref this._borderThickness);
					}
				}
			}
		}
}
