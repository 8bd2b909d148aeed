using System;
using System.CodeDom.Compiler;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Primitives;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;
#pragma warning disable 1591

namespace Infragistics.Prototypes.IOS.Model
{
	#region Stepper

	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Stepper : Control
	{

new 		public static readonly DataType DataTypeInstance;

		static Stepper()
		{
			// instantiate the data type that is used to represent this 
			// control type
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Stepper", DataTypeKind.CompositeType, typeof(Stepper), typeof(Control), null, (t) => new Stepper(), LoadTypeMembers, null);
			ValueProperty = DataProperty.Create(DataTypeInstance, "Value", typeof(int), 0, DataPropertyFlags.None);
			MaximumProperty = DataProperty.Create(DataTypeInstance, "Maximum", typeof(int), 100, DataPropertyFlags.None);
			MinimumProperty = DataProperty.Create(DataTypeInstance, "Minimum", typeof(int), 0, DataPropertyFlags.None);
			StepValueProperty = DataProperty.Create(DataTypeInstance, "StepValue", typeof(int), 1, DataPropertyFlags.None);
			FontSizeProperty = DataProperty.Create(DataTypeInstance, "FontSize", typeof(double), 13.0, DataPropertyFlags.None);
			FontFamilyProperty = DataProperty.Create(DataTypeInstance, "FontFamily", typeof(string), "Open Sans", DataPropertyFlags.None);
			FontStyleProperty = DataProperty.Create(DataTypeInstance, "FontStyle", FontStyleDataType.Instance, 0, DataPropertyFlags.None);
			ForegroundProperty = DataProperty.Create(DataTypeInstance, "Foreground", ColorDataType.Instance, Color.FromArgb(255, 40, 40, 40), DataPropertyFlags.None);
			BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, Color.FromArgb(255, 227, 227, 227), DataPropertyFlags.None);
			BorderColorProperty = DataProperty.Create(DataTypeInstance, "BorderColor", ColorDataType.Instance, Color.FromArgb(255, 101, 108, 115), DataPropertyFlags.None);
			// set the metadata capacity to store all the metadata for 
			// this control type
			DataObjectImpl.SetMetadataCapacity(Stepper.DataTypeInstance, 1);
			// create the control design time metadata for this control 
			// type
			ControlDesignMetadata controlDesignMetadata = new ControlDesignMetadata();
			controlDesignMetadata.Width = 126D;
			controlDesignMetadata.Height = double.NaN;
			controlDesignMetadata.MinWidth = 126;
			controlDesignMetadata.MinHeight = 31;
			controlDesignMetadata.Index = 1;
			controlDesignMetadata.Category = ControlCategory.Input;
			controlDesignMetadata.ResizeDirection = ResizeDirections.None;
			// create the collection of search terms and add them to the design time 
			// metadata
			DataCollection<string> searchTerms1 = controlDesignMetadata.SearchTerms;
			searchTerms1.Capacity = 1;
			searchTerms1.Add("Numeric");
			controlDesignMetadata.DefaultEvent = Control.ClickEvent;
			controlDesignMetadata.ControlName = SR.Stepper;
			controlDesignMetadata.ImageResource = "IOSStepperImage";
			// add the control design time metadata to the data type 
			// object
			DataObjectImpl.AddMetadata(Stepper.DataTypeInstance, controlDesignMetadata);

			// set the metadata capacity to store all the metadata 
			// for the property
			DataObjectImpl.SetMetadataCapacity(StepValueProperty, 1);
			// create the property design time metadata for this control 
			// type
			PropertyDesignMetadata stepValuePropertyDesignMetadata = new PropertyDesignMetadata();
			stepValuePropertyDesignMetadata.Description = SR.StepValue;
			// add the property design time metadata to the data type 
			// object
			DataObjectImpl.AddMetadata(Stepper.StepValueProperty, stepValuePropertyDesignMetadata);

			// set the metadata capacity to store all the metadata 
			// for the property
			DataObjectImpl.SetMetadataCapacity(FontSizeProperty, 1);
			// create the property design time metadata for this control 
			// type
			PropertyDesignMetadata fontSizePropertyDesignMetadata = new PropertyDesignMetadata();
			fontSizePropertyDesignMetadata.Description = SR.FontSize;
			// add the property design time metadata to the data type 
			// object
			DataObjectImpl.AddMetadata(Stepper.FontSizeProperty, fontSizePropertyDesignMetadata);

			// set the metadata capacity to store all the metadata 
			// for the property
			DataObjectImpl.SetMetadataCapacity(FontFamilyProperty, 1);
			// create the property design time metadata for this control 
			// type
			PropertyDesignMetadata fontFamilyPropertyDesignMetadata = new PropertyDesignMetadata();
			fontFamilyPropertyDesignMetadata.Description = SR.FontFamily;
			// add the property design time metadata to the data type 
			// object
			DataObjectImpl.AddMetadata(Stepper.FontFamilyProperty, fontFamilyPropertyDesignMetadata);

			// set the metadata capacity to store all the metadata 
			// for the property
			DataObjectImpl.SetMetadataCapacity(FontStyleProperty, 1);
			// create the property design time metadata for this control 
			// type
			PropertyDesignMetadata fontStylePropertyDesignMetadata = new PropertyDesignMetadata();
			fontStylePropertyDesignMetadata.Description = SR.FontStyle;
			// add the property design time metadata to the data type 
			// object
			DataObjectImpl.AddMetadata(Stepper.FontStyleProperty, fontStylePropertyDesignMetadata);

			// set the metadata capacity to store all the metadata 
			// for the property
			DataObjectImpl.SetMetadataCapacity(ForegroundProperty, 1);
			// create the property design time metadata for this control 
			// type
			PropertyDesignMetadata foregroundPropertyDesignMetadata = new PropertyDesignMetadata();
			foregroundPropertyDesignMetadata.Description = SR.Foreground;
			// add the property design time metadata to the data type 
			// object
			DataObjectImpl.AddMetadata(Stepper.ForegroundProperty, foregroundPropertyDesignMetadata);

		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 10;
			collection.Add(Stepper.ValueProperty);
			collection.Add(Stepper.MaximumProperty);
			collection.Add(Stepper.MinimumProperty);
			collection.Add(Stepper.StepValueProperty);
			collection.Add(Stepper.FontSizeProperty);
			collection.Add(Stepper.FontFamilyProperty);
			collection.Add(Stepper.FontStyleProperty);
			collection.Add(Stepper.ForegroundProperty);
			collection.Add(Stepper.BackgroundProperty);
			collection.Add(Stepper.BorderColorProperty);
		}

		public Stepper()
		{
			this.Initialize();
		}

		public static readonly DataProperty ValueProperty;

		public static readonly DataProperty MaximumProperty;

		public static readonly DataProperty MinimumProperty;

		public static readonly DataProperty StepValueProperty;

		public static readonly DataProperty FontSizeProperty;

		public static readonly DataProperty FontFamilyProperty;

		public static readonly DataProperty FontStyleProperty;

		public static readonly DataProperty ForegroundProperty;

		public static readonly DataProperty BackgroundProperty;

		public static readonly DataProperty BorderColorProperty;

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteInt(Stepper.ValueProperty, this._value);
			writer.WriteInt(Stepper.MaximumProperty, this._maximum);
			writer.WriteInt(Stepper.MinimumProperty, this._minimum);
			writer.WriteInt(Stepper.StepValueProperty, this._stepValue);
			writer.WriteDouble(Stepper.FontSizeProperty, this._fontSize);
			writer.WriteString(Stepper.FontFamilyProperty, this._fontFamily);
			writer.WriteEnum(Stepper.FontStyleProperty, this._fontStyle, FontStyleDataType.Instance.Flags);
			writer.WriteObject(Stepper.ForegroundProperty, this._foreground);
			writer.WriteObject(Stepper.BackgroundProperty, this._background);
			writer.WriteObject(Stepper.BorderColorProperty, this._borderColor);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 5:
					if ((object)prop == (object)Stepper.ValueProperty)
						return this.Value;
					break;
				case 7:
					if ((object)prop == (object)Stepper.MaximumProperty)
						return this.Maximum;
					if ((object)prop == (object)Stepper.MinimumProperty)
						return this.Minimum;
					break;
				case 8:
					if ((object)prop == (object)Stepper.FontSizeProperty)
						return this.FontSize;
					break;
				case 9:
					if ((object)prop == (object)Stepper.StepValueProperty)
						return this.StepValue;
					if ((object)prop == (object)Stepper.FontStyleProperty)
						return this.FontStyle;
					break;
				case 10:
					if ((object)prop == (object)Stepper.FontFamilyProperty)
						return this.FontFamily;
					if ((object)prop == (object)Stepper.ForegroundProperty)
						return this.Foreground;
					if ((object)prop == (object)Stepper.BackgroundProperty)
						return this.Background;
					break;
				case 11:
					if ((object)prop == (object)Stepper.BorderColorProperty)
						return this.BorderColor;
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 5:
					if ((object)prop == (object)Stepper.ValueProperty)
						this.Value = (int)value;
					else
						break;
					return;
				case 7:
					if ((object)prop == (object)Stepper.MaximumProperty)
						this.Maximum = (int)value;
					else if ((object)prop == (object)Stepper.MinimumProperty)
						this.Minimum = (int)value;
					else
						break;
					return;
				case 8:
					if ((object)prop == (object)Stepper.FontSizeProperty)
						this.FontSize = (double)value;
					else
						break;
					return;
				case 9:
					if ((object)prop == (object)Stepper.StepValueProperty)
						this.StepValue = (int)value;
					else if ((object)prop == (object)Stepper.FontStyleProperty)
						this.FontStyle = (FontStyle)value;
					else
						break;
					return;
				case 10:
					if ((object)prop == (object)Stepper.FontFamilyProperty)
						this.FontFamily = (string)value;
					else if ((object)prop == (object)Stepper.ForegroundProperty)
						this.Foreground = (Color)value;
					else if ((object)prop == (object)Stepper.BackgroundProperty)
						this.Background = (Color)value;
					else
						break;
					return;
				case 11:
					if ((object)prop == (object)Stepper.BorderColorProperty)
						this.BorderColor = (Color)value;
					else
						break;
					return;
			}
			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			this.Maximum = 100;
			this.StepValue = 1;
			this.FontSize = 13.0;
			this.FontFamily = "Open Sans";
			this.Foreground = Color.FromArgb(255, 40, 40, 40);
			this.Background = Color.FromArgb(255, 227, 227, 227);
			this.BorderColor = Color.FromArgb(255, 101, 108, 115);
		}

		public int Value
		{
			get
			{
				return this._value;
			}
			set
			{
				if (this._value != value)
					DataObjectImpl.SetValue<int>(this, ValueProperty, value, null, ref this._value);
			}
		}
		private int _value = 0;

		public int Maximum
		{
			get
			{
				return this._maximum;
			}
			set
			{
				if (this._maximum != value)
					DataObjectImpl.SetValue<int>(this, MaximumProperty, value, null, ref this._maximum);
			}
		}
		private int _maximum;

		public int Minimum
		{
			get
			{
				return this._minimum;
			}
			set
			{
				if (this._minimum != value)
					DataObjectImpl.SetValue<int>(this, MinimumProperty, value, null, ref this._minimum);
			}
		}
		private int _minimum = 0;

		public int StepValue
		{
			get
			{
				return this._stepValue;
			}
			set
			{
				if (this._stepValue != value)
					DataObjectImpl.SetValue<int>(this, StepValueProperty, value, null, ref this._stepValue);
			}
		}
		private int _stepValue;

		public double FontSize
		{
			get
			{
				return this._fontSize;
			}
			set
			{
				if (this._fontSize != value)
					DataObjectImpl.SetValue<double>(this, FontSizeProperty, value, null, ref this._fontSize);
			}
		}
		private double _fontSize;

		public string FontFamily
		{
			get
			{
				return this._fontFamily;
			}
			set
			{
				if (this._fontFamily != value)
				{
					DataObjectImpl.ValidateStringValue(value, "FontFamily");
					DataObjectImpl.SetValue<string>(this, FontFamilyProperty, value, null, ref this._fontFamily);
				}
			}
		}
		private string _fontFamily;

		public FontStyle FontStyle
		{
			get
			{
				return this._fontStyle;
			}
			set
			{
				if (this._fontStyle != value)
					DataObjectImpl.SetValue<FontStyle>(this, FontStyleProperty, value, null, ref this._fontStyle);
			}
		}
		private FontStyle _fontStyle;

		public Color Foreground
		{
			get
			{
				return this._foreground;
			}
			set
			{
				if (this._foreground != value)
					DataObjectImpl.SetValue<Color>(this, ForegroundProperty, value, null, ref this._foreground);
			}
		}
		private Color _foreground;

		public Color Background
		{
			get
			{
				return this._background;
			}
			set
			{
				if (this._background != value)
					DataObjectImpl.SetValue<Color>(this, BackgroundProperty, value, null, ref this._background);
			}
		}
		private Color _background;

		public Color BorderColor
		{
			get
			{
				return this._borderColor;
			}
			set
			{
				if (this._borderColor != value)
					DataObjectImpl.SetValue<Color>(this, BorderColorProperty, value, null, ref this._borderColor);
			}
		}
		private Color _borderColor;

	}

	#endregion	//Stepper
}
