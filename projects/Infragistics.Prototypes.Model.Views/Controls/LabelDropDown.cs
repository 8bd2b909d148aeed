using System;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// A control that is used to render text in a similar manner as the LinkLabel control.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class LabelDropDown : Control
	{
		#region Fields

		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty TextProperty;
		public static readonly DataProperty AutoSizeProperty;
		public static readonly DataProperty AlignProperty;
		public static readonly DataProperty ForegroundProperty;
		public static readonly DataProperty FontSizeProperty;
		public static readonly DataProperty FontFamilyProperty;
		public static readonly DataProperty FontStyleProperty;
		public static readonly DataProperty CommandsProperty;

		private string _text;
		private bool _autoSize;
		private System.Windows.TextAlignment _align;
		private System.Windows.Media.Color _foreground;
		private double _fontSize;
		private string _fontFamily;
		private FontStyle _fontStyle;
		private DataCollection<DropDownCommand> _commands;
		#endregion // Fields

		#region Constructors

		static LabelDropDown()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "LabelDropDown", DataTypeKind.Class, typeof(LabelDropDown), typeof(Control), (Type[])null, t => new LabelDropDown(), LoadTypeMembers, (DataSerializer)null);
			TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty, DataPropertyFlags.None);
			AutoSizeProperty = DataProperty.Create(DataTypeInstance, "AutoSize", typeof(bool), true, DataPropertyFlags.None);
			AlignProperty = DataProperty.Create(DataTypeInstance, "Align", TextAlignmentDataType.Instance, System.Windows.TextAlignment.Left, DataPropertyFlags.None);
			ForegroundProperty = DataProperty.Create(DataTypeInstance, "Foreground", ColorDataType.Instance, System.Windows.Media.Colors.Black, DataPropertyFlags.None);
			FontSizeProperty = DataProperty.Create(DataTypeInstance, "FontSize", typeof(double), 11.0, DataPropertyFlags.None);
			FontFamilyProperty = DataProperty.Create(DataTypeInstance, "FontFamily", typeof(string), "Arial", DataPropertyFlags.None);
			FontStyleProperty = DataProperty.Create(DataTypeInstance, "FontStyle", FontStyleDataType.Instance, 0, DataPropertyFlags.None);
			CommandsProperty = DataProperty.Create(DataTypeInstance, "Commands", typeof(DataCollection<DropDownCommand>), null, DataPropertyFlags.None);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			SerializationMetadata serializationMetadata = new SerializationMetadata();
			serializationMetadata.Content = CommandsProperty;
			DataObjectImpl.AddMetadata(DataTypeInstance, serializationMetadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LabelDropDown"/> class.
		/// </summary>
		public LabelDropDown()
		{
			this.Initialize();
		}
		#endregion // Constructors

		#region Methods

		#region Data Members

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 8;
			collection.Add(TextProperty);
			collection.Add(AutoSizeProperty);
			collection.Add(AlignProperty);
			collection.Add(ForegroundProperty);
			collection.Add(FontSizeProperty);
			collection.Add(FontFamilyProperty);
			collection.Add(FontStyleProperty);
			collection.Add(CommandsProperty);
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(TextProperty, _text);
			writer.WriteBool(AutoSizeProperty, _autoSize);
			writer.WriteObject(AlignProperty, _align);
			writer.WriteObject(ForegroundProperty, _foreground);
			writer.WriteDouble(FontSizeProperty, _fontSize);
			writer.WriteString(FontFamilyProperty, _fontFamily);
			writer.WriteEnum(FontStyleProperty, _fontStyle, FontStyleDataType.Instance.Flags);
			writer.WriteCollection(CommandsProperty, _commands);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == TextProperty)
					{
						return this.Text;
					}
					break;
				case 5:
					if (prop == AlignProperty)
					{
						return this.Align;
					}
					break;
				case 8:
					if (prop == AutoSizeProperty)
					{
						return this.AutoSize;
					}
					if (prop == FontSizeProperty)
					{
						return this.FontSize;
					}
					if (prop == CommandsProperty)
					{
						return this.Commands;
					}
					break;
				case 9:
					if (prop == FontStyleProperty)
					{
						return this.FontStyle;
					}
					break;
				case 10:
					if (prop == ForegroundProperty)
					{
						return this.Foreground;
					}
					if (prop == FontFamilyProperty)
					{
						return this.FontFamily;
					}
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == TextProperty)
					{
						this.Text = (string)value;
						return;
					}
					break;
				case 5:
					if (prop == AlignProperty)
					{
						this.Align = (System.Windows.TextAlignment)value;
						return;
					}
					break;
				case 8:
					if (prop == AutoSizeProperty)
					{
						this.AutoSize = (bool)value;
						return;
					}
					if (prop == FontSizeProperty)
					{
						this.FontSize = (double)value;
						return;
					}
					if (prop == CommandsProperty)
					{
						DataObjectImpl.ThrowCannotSetCollectionProperty("Commands");
					}
					break;
				case 9:
					if (prop == FontStyleProperty)
					{
						this.FontStyle = (FontStyle)value;
						return;
					}
					break;
				case 10:
					if (prop == ForegroundProperty)
					{
						this.Foreground = (System.Windows.Media.Color)value;
						return;
					}
					if (prop == FontFamilyProperty)
					{
						this.FontFamily = (string)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}
		#endregion // Data Members

		#region Inline
		#region Initialize

		/// <summary>
		/// Initializes a new instance of the <see cref="LabelDropDown"/> class.
		/// </summary>
		/// <remarks>This methods shall not invoke any code that would cause an
		/// object to be created due to an expression property.</remarks>
		private void Initialize()
		{
			this.Text = string.Empty;
			this.AutoSize = true;

			this.Align = System.Windows.TextAlignment.Left;
			this.Foreground = System.Windows.Media.Colors.Black;
			this.FontSize = 11.0;
			this.FontFamily = "Arial";
		} 
		#endregion // Initialize
		#endregion // Inline
		#endregion // Methods

		#region Properties

		/// <summary>
		/// Gets or sets the displayed text.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Text");
					DataObjectImpl.SetValue<string>(this, TextProperty, value, null, ref _text);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control sizes itself to its content.
		/// </summary>
		public bool AutoSize
		{
			get { return _autoSize; }
			set
			{
				if (_autoSize != value)
				{
					DataObjectImpl.SetValue<bool>(this, AutoSizeProperty, value, null, ref _autoSize);
				}
			}
		}

		/// <summary>
		/// Gets or sets the alignment of the text.
		/// </summary>
		public System.Windows.TextAlignment Align
		{
			get { return _align; }
			set
			{
				if (_align != value)
				{
					DataObjectImpl.SetValue<System.Windows.TextAlignment>(this, AlignProperty, value, null, ref _align);
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		public System.Windows.Media.Color Foreground
		{
			get { return _foreground; }
			set
			{
				if (_foreground != value)
				{
					DataObjectImpl.SetValue<System.Windows.Media.Color>(this, ForegroundProperty, value, null, ref _foreground);
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the font.
		/// </summary>
		public double FontSize
		{
			get { return _fontSize; }
			set
			{
				if (_fontSize != value)
				{
					DataObjectImpl.SetValue<double>(this, FontSizeProperty, value, null, ref _fontSize);
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the font family.
		/// </summary>
		public string FontFamily
		{
			get { return _fontFamily; }
			set
			{
				if (_fontFamily != value)
				{
					DataObjectImpl.ValidateStringValue(value, "FontFamily");
					DataObjectImpl.SetValue<string>(this, FontFamilyProperty, value, null, ref _fontFamily);
				}
			}
		}

		/// <summary>
		/// Gets or sets the style of the font.
		/// </summary>
		public FontStyle FontStyle
		{
			get { return _fontStyle; }
			set
			{
				if (_fontStyle != value)
				{
					DataObjectImpl.SetValue<FontStyle>(this, FontStyleProperty, value, null, ref _fontStyle);
				}
			}
		}

		/// <summary>
		/// Gets the commands shown in the drop down.
		/// </summary>
		public DataCollection<DropDownCommand> Commands
		{
			get
			{
				if (_commands == null)
				{
					_commands = new DataCollection<DropDownCommand>(this, CommandsProperty);
					DataObjectImpl.NotifyCollectionCreated(this, CommandsProperty, _commands);
				}

				return _commands;
			}
		}
		#endregion // Properties
	}
}
