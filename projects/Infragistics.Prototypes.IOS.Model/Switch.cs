#pragma warning disable 1591

namespace Infragistics.Prototypes.IOS.Model
{
	using System;
	using System.Linq;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Models.Data;
	using System.CodeDom.Compiler;
	using Infragistics.Models.Data.Serialization;
	using System.Windows.Media;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using Infragistics.Prototypes.Model.Views.Design;
	using Infragistics.Prototypes.Model.Design;

	/// <summary>
	/// A switch with On and Off states.
	/// </summary>
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Switch : Control
	{
		

		
	#region Members

		/// <summary>
		/// Represents the unique object that defines the definition of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		/// <summary>
		/// Represents the unique object that defines the <see cref="Switch.On"/> property of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataProperty OnProperty;

		/// <summary>
		/// Represents the unique object that defines the <see cref="Switch.FontSize"/> property of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataProperty FontSizeProperty;

		/// <summary>
		/// Represents the unique object that defines the <see cref="Switch.FontFamily"/> property of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataProperty FontFamilyProperty;

		/// <summary>
		/// Represents the unique object that defines the <see cref="Switch.FontStyle"/> property of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataProperty FontStyleProperty;

		/// <summary>
		/// Represents the unique object that defines the <see cref="Switch.OnText"/> property of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataProperty OnTextProperty;

		/// <summary>
		/// Represents the unique object that defines the <see cref="Switch.OnForeground"/> property of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataProperty OnForegroundProperty;

		/// <summary>
		/// Represents the unique object that defines the <see cref="Switch.OnBackground"/> property of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataProperty OnBackgroundProperty;

		/// <summary>
		/// Represents the unique object that defines the <see cref="Switch.OffText"/> property of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataProperty OffTextProperty;

		/// <summary>
		/// Represents the unique object that defines the <see cref="Switch.OffForeground"/> property of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataProperty OffForegroundProperty;
	#endregion Members

		#region Fields
		private bool _on;
		private double _fontSize;
		private string _fontFamily;
		private FontStyle _fontStyle;
		private string _onText;
		private Color _onForeground;
		private Color _onBackground;
		private string _offText;
		private Color _offForeground;
		#endregion Fields	

		#region GetDefault

		/// <summary>
		/// Gets the default value for OnBackground.
		/// </summary>
		protected virtual Color GetDefaultOnBackground()
		{
			return Color.FromArgb(255, 0, 127, 234);
		}

		#endregion GetDefault

		#region LoadDefault

		private static void LoadDefault(DataObject dataObject)
		{
			Switch obj = (Switch)dataObject;
			obj.FontFamily = ThemeDefaultValues.FontFamily;
			obj.OnText = SR.On.ToUpper();
			obj.OffText = SR.Off.ToUpper();
		}

		#endregion

		#region Static Constructor

		static Switch()
		{
			// DataType
			DataTypeInstance = new Infragistics.Models.Data.DataType(
				"Infragistics.Prototypes.IOS.Model", // Namespace
				"Switch", // Name
				DataTypeKind.Object,
				typeof(Switch), // RepresentingType
				typeof(Infragistics.Prototypes.Model.Views.Control), // BaseType
				null, // GenericArgs
				t => new Switch(), // Activator
				LoadTypeMembers, // LoadMembers
				null); // Serializer

			// Properties
			OnProperty = DataProperty.Create(
				DataTypeInstance, // DeclaringType
				"On", // Name
				typeof(bool), // PropertyType
				((bool?)(true)), // DefaultValue
				DataPropertyFlags.None);// Flags

			FontSizeProperty = DataProperty.Create(
				DataTypeInstance, // DeclaringType
				"FontSize", // Name
				typeof(double), // PropertyType
				((double?)(15d)), // DefaultValue
				DataPropertyFlags.None);// Flags

			FontFamilyProperty = DataProperty.Create(
				DataTypeInstance, // DeclaringType
				"FontFamily", // Name
				typeof(string), // PropertyType
				"Open Sans", // DefaultValue
				DataPropertyFlags.None);// Flags

			FontStyleProperty = DataProperty.Create(
				DataTypeInstance, // DeclaringType
				"FontStyle", // Name
				FontStyleDataType.Instance, // PropertyType
				((Infragistics.Prototypes.Model.Views.Controls.FontStyle)8), // DefaultValue
				DataPropertyFlags.None);// Flags

			OnTextProperty = DataProperty.Create(
				DataTypeInstance, // DeclaringType
				"OnText", // Name
				typeof(string), // PropertyType
				string.Empty, // DefaultValue
				DataPropertyFlags.None);// Flags

			OnForegroundProperty = DataProperty.Create(
				DataTypeInstance, // DeclaringType
				"OnForeground", // Name
				ColorDataType.Instance, // PropertyType
				Color.FromArgb(255, 255, 255, 255), // DefaultValue
				DataPropertyFlags.None);// Flags

			OnBackgroundProperty = DataProperty.Create<Switch, Color>(
				DataTypeInstance, // DeclaringType
				"OnBackground", // Name
				ColorDataType.Instance, // PropertyType
				(@this) => GetDefaultOnBackgroundFor(@this), // GetDefaultValue
				DataPropertyFlags.None);// Flags

			OffTextProperty = DataProperty.Create(
				DataTypeInstance, // DeclaringType
				"OffText", // Name
				typeof(string), // PropertyType
				string.Empty, // DefaultValue
				DataPropertyFlags.None);// Flags

			OffForegroundProperty = DataProperty.Create(
				DataTypeInstance, // DeclaringType
				"OffForeground", // Name
				ColorDataType.Instance, // PropertyType
				Color.FromArgb(255, 119, 119, 119), // DefaultValue
				DataPropertyFlags.None);// Flags

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			ControlDesignMetadata metadata15 = new ControlDesignMetadata();
				metadata15.Width = 77d;
				metadata15.Height = 27d;
				metadata15.ResizeDirection = ResizeDirections.None;
				metadata15.Index = 6;
				metadata15.Category = ControlCategory.Common;
				DataCollection<string> collection21 = metadata15.SearchTerms;
				collection21.Capacity = 1;
				collection21.Add("Radio");
				metadata15.DefaultEvent = ClickEvent;
				metadata15.LoadDefault = LoadDefault;
				metadata15.ImageResource = "IOSSwitchImage";
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata15);

			DataObjectImpl.SetMetadataCapacity(FontSizeProperty, 1);

			PropertyDesignMetadata metadata33 = new PropertyDesignMetadata();
				metadata33.Description = SR.FontSize;
			DataObjectImpl.AddMetadata(FontSizeProperty, metadata33);

			DataObjectImpl.SetMetadataCapacity(FontFamilyProperty, 1);

			PropertyDesignMetadata metadata35 = new PropertyDesignMetadata();
				metadata35.Description = SR.Font;
			DataObjectImpl.AddMetadata(FontFamilyProperty, metadata35);

			DataObjectImpl.SetMetadataCapacity(FontStyleProperty, 1);

			PropertyDesignMetadata metadata37 = new PropertyDesignMetadata();
				metadata37.Description = SR.Formatting;
			DataObjectImpl.AddMetadata(FontStyleProperty, metadata37);

			DataObjectImpl.SetMetadataCapacity(OnForegroundProperty, 1);

			PropertyDesignMetadata metadata39 = new PropertyDesignMetadata();
				metadata39.Description = SR.OnForeground;
			DataObjectImpl.AddMetadata(OnForegroundProperty, metadata39);

			DataObjectImpl.SetMetadataCapacity(OnBackgroundProperty, 1);

			PropertyDesignMetadata metadata41 = new PropertyDesignMetadata();
				metadata41.Description = SR.OnBackground;
			DataObjectImpl.AddMetadata(OnBackgroundProperty, metadata41);

			DataObjectImpl.SetMetadataCapacity(OffForegroundProperty, 1);

			PropertyDesignMetadata metadata47 = new PropertyDesignMetadata();
				metadata47.Description = SR.OffForeground;
			DataObjectImpl.AddMetadata(OffForegroundProperty, metadata47);
		}


		#endregion Static Constructor

		#region Instance Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="Switch"/> class.
		/// </summary>
		public Switch()
		{
			this.Initialize();
		}
		#endregion Instance Constructor

		#region LoadMembers

		#region LoadTypeMembers

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 9;
			collection.Add(OnProperty);
			collection.Add(FontSizeProperty);
			collection.Add(FontFamilyProperty);
			collection.Add(FontStyleProperty);
			collection.Add(OnTextProperty);
			collection.Add(OnForegroundProperty);
			collection.Add(OnBackgroundProperty);
			collection.Add(OffTextProperty);
			collection.Add(OffForegroundProperty);
			
		}

		#endregion LoadTypeMembers


		#endregion LoadMembers

		#region GetDataType

		/// <summary>
		/// Gets the type of this instance.
		/// </summary>
		/// <returns>The type of this instance.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion GetDataType

		#region WriteValues

		/// <summary>
		/// Writes from this object instance.
		/// </summary>
		/// <param name="writer">The writer to use to write values for this instance.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			// Primitives
				writer.WriteBool(OnProperty, _on);
				writer.WriteDouble(FontSizeProperty, _fontSize);
				writer.WriteString(FontFamilyProperty, _fontFamily);
			// Enums
				writer.WriteEnum(FontStyleProperty, _fontStyle, Infragistics.Prototypes.Model.Views.Controls.FontStyleDataType.Instance.Flags);
			// Class
				writer.WriteString(OnTextProperty, _onText);
			// Structs
				writer.WriteObject(OnForegroundProperty, _onForeground);
				writer.WriteObject(OnBackgroundProperty, _onBackground);
				writer.WriteString(OffTextProperty, _offText);
				writer.WriteObject(OffForegroundProperty, _offForeground);
			// Properties are complete, pass to base
	        base.WriteValues(writer);
		}
		#endregion WriteValues

		#region GetValue

		/// <summary>
		/// Gets the instance value for the provided data property.
		/// </summary>
		/// <param name="prop">The property to get.</param>
		/// <param name="createDefaultInstance">True to create a default instance of the property if necessary.</param>
		/// <returns>The value for the property.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch(prop.Name.Length)
			{
				case 2:
					// On
					if(prop == OnProperty)
					{
						return this.On;
					}
				break;
				case 6:
					// OnText
					if(prop == OnTextProperty)
					{
						return this.OnText;
					}
				break;
				case 7:
					// OffText
					if(prop == OffTextProperty)
					{
						return this.OffText;
					}
				break;
				case 8:
					// FontSize
					if(prop == FontSizeProperty)
					{
						return this.FontSize;
					}
				break;
				case 9:
					// FontStyle
					if(prop == FontStyleProperty)
					{
						return this.FontStyle;
					}
				break;
				case 10:
					// FontFamily
					if(prop == FontFamilyProperty)
					{
						return this.FontFamily;
					}
				break;
				case 12:
					// OnForeground
					if(prop == OnForegroundProperty)
					{
						return this.OnForeground;
					}
					// OnBackground
					if(prop == OnBackgroundProperty)
					{
						return this.OnBackground;
					}
				break;
				case 13:
					// OffForeground
					if(prop == OffForegroundProperty)
					{
						return this.OffForeground;
					}
				break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}
		#endregion GetValue

		#region SetValue

		/// <summary>
		/// Sets the instance value for the provided data property.
		/// </summary>
		/// <param name="prop">The property to set.</param>
		/// <param name="value">The value for the property.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch(prop.Name.Length)
			{
				case 2:
					// On
					if(prop == OnProperty)
					{
						this.On = (bool)value;
						return;
					}
				break;
				case 6:
					// OnText
					if(prop == OnTextProperty)
					{
						this.OnText = (string)value;
						return;
					}
				break;
				case 7:
					// OffText
					if(prop == OffTextProperty)
					{
						this.OffText = (string)value;
						return;
					}
				break;
				case 8:
					// FontSize
					if(prop == FontSizeProperty)
					{
						this.FontSize = (double)value;
						return;
					}
				break;
				case 9:
					// FontStyle
					if(prop == FontStyleProperty)
					{
						this.FontStyle = (Infragistics.Prototypes.Model.Views.Controls.FontStyle)value;
						return;
					}
				break;
				case 10:
					// FontFamily
					if(prop == FontFamilyProperty)
					{
						this.FontFamily = (string)value;
						return;
					}
				break;
				case 12:
					// OnForeground
					if(prop == OnForegroundProperty)
					{
						this.OnForeground = (Color)value;
						return;
					}
					// OnBackground
					if(prop == OnBackgroundProperty)
					{
						this.OnBackground = (Color)value;
						return;
					}
				break;
				case 13:
					// OffForeground
					if(prop == OffForegroundProperty)
					{
						this.OffForeground = (Color)value;
						return;
					}
				break;
			}

			base.SetValue(prop, value);
		}
		#endregion SetValue

		#region GetDefaultOnBackgroundFor

		private static Color GetDefaultOnBackgroundFor(Switch obj)
		{
			
			return obj.GetDefaultOnBackground();
		}

		#endregion GetDefaultOnBackgroundFor

		#region Initialize
		/// <summary>
		/// Initializes the instance.
		/// </summary>
		private void Initialize()
		{
			On = true;
			FontSize = 15d;
			FontFamily = "Open Sans";
			FontStyle = ((Infragistics.Prototypes.Model.Views.Controls.FontStyle)8);
			OnText = string.Empty;
			OnForeground = Color.FromArgb(255, 255, 255, 255);
			OnBackground = this.GetDefaultOnBackground();
			OffText = string.Empty;
			OffForeground = Color.FromArgb(255, 119, 119, 119);
			
		}
		#endregion Initialize

	#region Properties

	#region On
	/// <summary>
	/// Gets or sets a boolean indicating whether the switch is on.
	/// </summary>
	public bool On
	{
		get
		{
			return _on;
		}

		set
		{
			if(_on != value)
			{
				DataObjectImpl.SetValue<bool>(
					this, // objectInstance
					OnProperty, // property
					value, // newValue
					null, // onChanged
					ref _on); // existingValue				
			}
		}
	}
	#endregion On

	#region FontSize
	/// <summary>
	/// Gets or sets the size of the button caption.
	/// </summary>
	public double FontSize
	{
		get
		{
			return _fontSize;
		}

		set
		{
			if(_fontSize != value)
			{
				DataObjectImpl.SetValue<double>(
					this, // objectInstance
					FontSizeProperty, // property
					value, // newValue
					null, // onChanged
					ref _fontSize); // existingValue				
			}
		}
	}
	#endregion FontSize

	#region FontFamily
	/// <summary>
	/// Gets or sets the typeface for the button caption.
	/// </summary>
	public string FontFamily
	{
		get
		{
			return _fontFamily;
		}

		set
		{
			if(_fontFamily != value)
			{
				DataObjectImpl.ValidateStringValue(value, "FontFamily");
				DataObjectImpl.SetValue<string>(
					this, // objectInstance
					FontFamilyProperty, // property
					value, // newValue
					null, // onChanged
					ref _fontFamily); // existingValue				
			}
		}
	}
	#endregion FontFamily

	#region FontStyle
	/// <summary>
	/// Gets or sets the enum describing the font formatting for the button caption.
	/// </summary>
	public FontStyle FontStyle
	{
		get
		{
			return _fontStyle;
		}

		set
		{
			if(_fontStyle != value)
			{
				DataObjectImpl.SetValue<FontStyle>(
					this, // objectInstance
					FontStyleProperty, // property
					value, // newValue
					null, // onChanged
					ref _fontStyle); // existingValue				
			}
		}
	}
	#endregion FontStyle

	#region OnText
	/// <summary>
	/// Gets or sets the text to display when the switch is on.
	/// </summary>
	public string OnText
	{
		get
		{
			return _onText;
		}

		set
		{
			if(_onText != value)
			{
				DataObjectImpl.ValidateStringValue(value, "OnText");
				DataObjectImpl.SetValue<string>(
					this, // objectInstance
					OnTextProperty, // property
					value, // newValue
					null, // onChanged
					ref _onText); // existingValue				
			}
		}
	}
	#endregion OnText

	#region OnForeground
	/// <summary>
	/// Gets or sets the color of button caption.
	/// </summary>
	public Color OnForeground
	{
		get
		{
			return _onForeground;
		}

		set
		{
			if(_onForeground != value)
			{
				DataObjectImpl.SetValue<Color>(
					this, // objectInstance
					OnForegroundProperty, // property
					value, // newValue
					null, // onChanged
					ref _onForeground); // existingValue				
			}
		}
	}
	#endregion OnForeground

	#region OnBackground
	/// <summary>
	/// Gets or sets the color of the switch when on.
	/// </summary>
	public Color OnBackground
	{
		get
		{
			return _onBackground;
		}

		set
		{
			if(_onBackground != value)
			{
				DataObjectImpl.SetValue<Color>(
					this, // objectInstance
					OnBackgroundProperty, // property
					value, // newValue
					null, // onChanged
					ref _onBackground); // existingValue				
			}
		}
	}
	#endregion OnBackground

	#region OffText
	/// <summary>
	/// Gets or sets the text to display when the switch is off.
	/// </summary>
	public string OffText
	{
		get
		{
			return _offText;
		}

		set
		{
			if(_offText != value)
			{
				DataObjectImpl.ValidateStringValue(value, "OffText");
				DataObjectImpl.SetValue<string>(
					this, // objectInstance
					OffTextProperty, // property
					value, // newValue
					null, // onChanged
					ref _offText); // existingValue				
			}
		}
	}
	#endregion OffText

	#region OffForeground
	/// <summary>
	/// Gets or sets the color of the switch when off.
	/// </summary>
	public Color OffForeground
	{
		get
		{
			return _offForeground;
		}

		set
		{
			if(_offForeground != value)
			{
				DataObjectImpl.SetValue<Color>(
					this, // objectInstance
					OffForegroundProperty, // property
					value, // newValue
					null, // onChanged
					ref _offForeground); // existingValue				
			}
		}
	}
	#endregion OffForeground
	#endregion Properties
	}
}
#pragma warning restore
