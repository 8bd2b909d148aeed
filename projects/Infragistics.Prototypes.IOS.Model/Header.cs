namespace Infragistics.Prototypes.IOS.Model
{
	using System.Collections.Generic;
	using System;
	using System.CodeDom.Compiler;
	using System.Diagnostics.CodeAnalysis;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Prototypes.Model;
	using System.Windows;
	using DataObject = Infragistics.Models.Data.DataObject;
	using System.Windows.Media;
	using Infragistics.Models.Injection;
	using Infragistics.Prototypes.Model.Views.Design;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using Infragistics.Prototypes.Model.Views.Controls;
	using Enumerator = System.Collections.Generic.IEnumerator<Infragistics.Models.Data.DataProperty>;

	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Header : Text
	{
		#region Static Members
		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty TextProperty;
		public static readonly DataProperty BackgroundProperty;
		public static readonly DataProperty GradientTypeProperty;
		public static readonly DataProperty CornerRadiusProperty;
		#endregion
		#region Instance Members
		private string _text;
		private Color _background;
		private GradientType _gradientType;
		private CornerRadius _cornerRadius;
		#endregion
		#region Overrides
		public override bool HasDefaultText
		{
			get { return this.Text == SR.HeaderDefaultText; }
		}
		protected override double GetDefaultFontSize()
		{
			return 19d;
		}
		protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
		{
			return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold;
		}
		protected override Color GetDefaultForeground()
		{
			return Colors.White;
		}
		#endregion
		#region Virtual Methods
		protected virtual Color GetDefaultBackground()
		{
			return Colors.Transparent;
		}
		#endregion
		#region Static Methods
		protected static new void LoadDefault(DataObject dataObject)
		{
			var header = (Header)dataObject;
			header.Text = SR.HeaderDefaultText;
			header.FontFamily = ThemeDefaultValues.FontFamily;
		}
		#endregion
		#region Initialize Static Members
		static Header()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Header", DataTypeKind.CompositeType, typeof(Header), typeof(Text), null, (t) =>
			{
				return new Header();
			}, LoadTypeMembers, null);

			TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty);
			BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, (Header obj) => GetDefaultBackgroundFor(obj));
			GradientTypeProperty = DataProperty.Create(DataTypeInstance, "GradientType", GradientTypeDataType.Instance, Infragistics.Prototypes.IOS.Model.GradientType.Smooth);
			CornerRadiusProperty = DataProperty.Create(DataTypeInstance, "CornerRadius", CornerRadiusDataType.Instance, CreateCornerRadiusPropertyDefaultValue());

			DataObjectImpl.SetMetadataCapacity(Header.DataTypeInstance, 1);

			DataObjectImpl.AddMetadata(Header.DataTypeInstance, new ThemedControlDesignMetadata
			{
				Height = 45d,
				MinHeight = 20,
				Width = 320d,
				Index = 0,
				Category = ControlCategory.ContentContainers,
				SearchTerms =
				{
					"Section",
					"Title",
				},
				ControlName = SR.Header,
				ImageResource = "IOSHeaderImage",
				TextProperty = Header.TextProperty,
				LoadDefault = Header.LoadDefault,
				PropertyValues =
				{
					new ThemePropertyValue
					{
						Property = BackgroundProperty,
						Value = "Background"
					},
					new ThemePropertyValue
					{
						Property = Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty,
						Value = "Foreground"
					}
				}
			});

			DataObjectImpl.SetMetadataCapacity(GradientTypeProperty, 1);
			DataObjectImpl.AddMetadata(GradientTypeProperty, new PropertyDesignMetadata
			{
				Description = SR.Gradient
			});

			DataObjectImpl.SetMetadataCapacity(CornerRadiusProperty, 1);
			DataObjectImpl.AddMetadata(CornerRadiusProperty, new PropertyDesignMetadata
			{
				Description = SR.CornerRounding
			});

		}
		#endregion
		#region Constructors
		public Header()
		{
			this.Initialize();

		}
		#endregion
		#region LoadTypeMembers
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 4;
			collection.Add(TextProperty);
			collection.Add(BackgroundProperty);
			collection.Add(GradientTypeProperty);
			collection.Add(CornerRadiusProperty);
		}
		#endregion
		#region Interface Definitions
		#region IDataObject Members
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion
		#region Serialization
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(Header.TextProperty, _text);
			writer.WriteObject(Header.BackgroundProperty, _background);
			writer.WriteEnum(Header.GradientTypeProperty, _gradientType, GradientTypeDataType.Instance.Flags);
			writer.WriteObject(Header.CornerRadiusProperty, _cornerRadius);

			base.WriteValues(writer);
		}
		#endregion
		#region Members
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == Header.TextProperty) return this.Text;
					goto default;
				case 10:
					if (prop == Header.BackgroundProperty) return this.Background;
					goto default;
				case 12:
					if (prop == Header.GradientTypeProperty) return this.GradientType;
					if (prop == Header.CornerRadiusProperty) return this.CornerRadius;
					goto default;

				default:
					return base.GetValue(prop, createDefaultInstance);

			}
		}
		#endregion
		#region Members
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == Header.TextProperty) this.Text = (string)value;
					else goto default;
					break;
				case 10:
					if (prop == Header.BackgroundProperty) this.Background = (Color)value;
					else goto default;
					break;
				case 12:
					if (prop == Header.GradientTypeProperty) this.GradientType = (GradientType)value;
					else if (prop == Header.CornerRadiusProperty) this.CornerRadius = (CornerRadius)value;
					else goto default;
					break;

				default:
					base.SetValue(prop, value);
					break;
			}
		}
		#endregion
		#endregion
		#region Private Methods
		private static Color GetDefaultBackgroundFor(Header obj)
		{
			return obj.GetDefaultBackground();
		}
		private void Initialize()
		{
			CornerRadius cornerRadius = new CornerRadius(0);
			this.Text = string.Empty;
			this.Background = this.GetDefaultBackground();
            this.GradientType = Infragistics.Prototypes.IOS.Model.GradientType.Smooth;
			this.CornerRadius = cornerRadius;

		}
		private static CornerRadius CreateCornerRadiusPropertyDefaultValue()
		{
			CornerRadius value = new CornerRadius(0);
			return value;
		}
		#endregion
		#region Public Interface

		#region Text
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Text");

					DataObjectImpl.SetValue<string>(this, Header.TextProperty, value, null, ref _text);
				}
			}
		}
		#endregion
		#region Background
		public Color Background
		{
			get
			{
				return _background;
			}
			set
			{
				if (_background != value)
				{

					DataObjectImpl.SetValue<Color>(this, Header.BackgroundProperty, value, null, ref _background);
				}
			}
		}
		#endregion
		#region GradientType
		public GradientType GradientType
		{
			get
			{
				return _gradientType;
			}
			set
			{
				if (_gradientType != value)
				{

					DataObjectImpl.SetValue<GradientType>(this, Header.GradientTypeProperty, value, null, ref _gradientType);
				}
			}
		}
		#endregion
		#region CornerRadius
		public CornerRadius CornerRadius
		{
			get
			{
				return _cornerRadius;
			}
			set
			{
				if (_cornerRadius != value)
				{

					DataObjectImpl.SetValue<CornerRadius>(this, Header.CornerRadiusProperty, value, null, ref _cornerRadius);
				}
			}
		}
		#endregion
		#endregion
	}
}
