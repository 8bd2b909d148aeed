using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Validation;
using Infragistics.Protoypes.Core.IOS;
using IOS = Infragistics.Prototypes.IOS.Model;
using MVM = Infragistics.Prototypes.Model;
using MVC = Infragistics.Prototypes.Model.Views.Controls;
using MVD = Infragistics.Prototypes.Model.Views.Design;
using MVP = Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model
{
	// <summary>
	// Represents a toggle switch control with an on and an off position.
	// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Switch : MVM.Views.Control
	{
		/// <summary>
		/// The <see cref="DataType"/> instance for <see cref="Switch"/> objects.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.IOS.Model",
				"Switch",
				DataTypeKind.CompositeType,
				typeof(Switch),
				typeof(MVM.Views.Control),
				null,
				t =>
					{
						return new Switch();
					},
			LoadTypeMembers,
			null);

		/// <summary>
		/// The <see cref="DataProperty"/> for the On property.
		/// </summary>
		public static readonly DataProperty OnProperty = DataProperty.Create(
				DataTypeInstance,
				"On",
				typeof(bool),
				true,
				DataPropertyFlags.None);

		/// <summary>
		/// The <see cref="DataProperty"/> for the FontSize property.
		/// </summary>
		public static readonly DataProperty FontSizeProperty = DataProperty.Create(
				DataTypeInstance,
				"FontSize",
				typeof(double),
				15D,
				DataPropertyFlags.None);

		/// <summary>
		/// The <see cref="DataProperty"/> for the FontFamily property.
		/// </summary>
		public static readonly DataProperty FontFamilyProperty = DataProperty.Create(
				DataTypeInstance,
				"FontFamily",
				typeof(string),
				"Open Sans",
				DataPropertyFlags.None);

		/// <summary>
		/// The <see cref="DataProperty"/> for the FontStyle property.
		/// </summary>
		public static readonly DataProperty FontStyleProperty = DataProperty.Create(
				DataTypeInstance,
				"FontStyle",
				Infragistics.Prototypes.Model.Views.Controls.FontStyleDataType.Instance,
				MVC.FontStyle.Normal,
				DataPropertyFlags.None);

		/// <summary>
		/// The <see cref="DataProperty"/> for the OnText property.
		/// </summary>
		public static readonly DataProperty OnTextProperty = DataProperty.Create(
				DataTypeInstance,
				"OnText",
				typeof(string),
				String.Empty,
				DataPropertyFlags.None);

		/// <summary>
		/// The <see cref="DataProperty"/> for the OnForeground property.
		/// </summary>
		public static readonly DataProperty OnForegroundProperty = DataProperty.Create(
				DataTypeInstance,
				"OnForeground",
				Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
				MVP.Colors.White,
				DataPropertyFlags.None);

		/// <summary>
		/// The <see cref="DataProperty"/> for the OnBackground property.
		/// </summary>
		public static readonly DataProperty OnBackgroundProperty = DataProperty.Create<Switch, MVP.Color>(
			DataTypeInstance,
			"OnBackground",
			Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
			GetDefaultOnBackgroundFor,
			DataPropertyFlags.None);

		/// <summary>
		/// The <see cref="DataProperty"/> for the OffText property.
		/// </summary>
		public static readonly DataProperty OffTextProperty = DataProperty.Create(
				DataTypeInstance,
				"OffText",
				typeof(string),
				String.Empty,
				DataPropertyFlags.None);

		/// <summary>
		/// The <see cref="DataProperty"/> for the OffForeground property.
		/// </summary>
		public static readonly DataProperty OffForegroundProperty = DataProperty.Create(
				DataTypeInstance,
				"OffForeground",
				Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance,
				MVP.Color.FromArgb((byte)255, (byte)119, (byte)119, (byte)119),
				DataPropertyFlags.None);

	    #region Instance Fields

		private bool _on;
		private double _fontSize;
		private String _fontFamily;
		private MVC.FontStyle _fontStyle;
		private String _onText;
		private MVP.Color _onForeground;
		private MVP.Color _onBackground;
		private String _offText;
		private MVP.Color _offForeground;

	    #endregion // Instance Fields

        #region Constructor
        static Switch()
        {
            #region Metadata
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            MVD.ControlDesignMetadata controlDesignMetadata0 = new MVD.ControlDesignMetadata();
            controlDesignMetadata0.Width = 77D;
            controlDesignMetadata0.Height = 27D;
            controlDesignMetadata0.ResizeDirection = MVM.Design.ResizeDirections.None;
            controlDesignMetadata0.Index = 6;
            controlDesignMetadata0.Category = MVD.ControlCategory.Form;
            DataCollection<string> controlDesignMetadata0_1 = controlDesignMetadata0.SearchTerms;
            controlDesignMetadata0_1.Capacity = 1;
            controlDesignMetadata0_1.Add("Radio");
            controlDesignMetadata0.DefaultEvent = MVM.Views.Control.ClickEvent;
            controlDesignMetadata0.LoadDefault = LoadDefault;
            controlDesignMetadata0.ImageResource = "IOSSwitchImage";
            DataObjectImpl.AddMetadata(DataTypeInstance, controlDesignMetadata0);

            DataObjectImpl.SetMetadataCapacity(OnProperty, 1);
            MVD.PropertyDesignMetadata onMetadata = new MVD.PropertyDesignMetadata();
            onMetadata.SetDescription = GetSetDescription;
            DataObjectImpl.AddMetadata(OnProperty, onMetadata);

            DataObjectImpl.SetMetadataCapacity(FontSizeProperty, 1);
            MVD.PropertyDesignMetadata fontSizeMetadata = new MVD.PropertyDesignMetadata();
            fontSizeMetadata.Description = SR.FontSize;
            DataObjectImpl.AddMetadata(FontSizeProperty, fontSizeMetadata);

            DataObjectImpl.SetMetadataCapacity(FontFamilyProperty, 1);
            MVD.PropertyDesignMetadata fontFamilyMetadata = new MVD.PropertyDesignMetadata();
            fontFamilyMetadata.Description = SR.Font;
            fontFamilyMetadata.InitsWithDefaultProjectFontValue = true;
            DataObjectImpl.AddMetadata(FontFamilyProperty, fontFamilyMetadata);

            DataObjectImpl.SetMetadataCapacity(FontStyleProperty, 1);
            MVD.PropertyDesignMetadata fontStyleMetadata = new MVD.PropertyDesignMetadata();
            fontStyleMetadata.Description = SR.Formatting;
            DataObjectImpl.AddMetadata(FontStyleProperty, fontStyleMetadata);

            DataObjectImpl.SetMetadataCapacity(OnForegroundProperty, 1);
            MVD.PropertyDesignMetadata onForegroundMetadata = new MVD.PropertyDesignMetadata();
            onForegroundMetadata.Description = SR.OnForeground;
            DataObjectImpl.AddMetadata(OnForegroundProperty, onForegroundMetadata);

            DataObjectImpl.SetMetadataCapacity(OnBackgroundProperty, 1);
            MVD.PropertyDesignMetadata onBackgroundMetadata = new MVD.PropertyDesignMetadata();
            onBackgroundMetadata.Description = SR.OnBackground;
            DataObjectImpl.AddMetadata(OnBackgroundProperty, onBackgroundMetadata);

            DataObjectImpl.SetMetadataCapacity(OffForegroundProperty, 1);
            MVD.PropertyDesignMetadata offForegroundMetadata = new MVD.PropertyDesignMetadata();
            offForegroundMetadata.Description = SR.OffForeground;
            DataObjectImpl.AddMetadata(OffForegroundProperty, offForegroundMetadata);
            #endregion
        }

        public Switch()
		{
			Initialize();
		}

		#endregion // Constructor

		#region Properties
		/// <summary>
		/// Gets or sets a value that determines whether the switch is on or off.
		/// </summary>
		public bool On
		{
			get 
			{
				return _on;
			}
			set 
			{
				if (_on != value)
				{
					DataObjectImpl.SetValue(this, OnProperty, value, null, ref _on);
				}
			}

		}

		/// <summary>
		/// Gets or sets  the size of the default text labels.
		/// </summary>
		public double FontSize
		{
			get 
			{
				return _fontSize;
			}
			set 
			{
				if (_fontSize != value)
				{
					DataObjectImpl.SetValue(this, FontSizeProperty, value, null, ref _fontSize);
				}
			}

		}

		/// <summary>
		/// Gets or sets the font family for the default text labels.
		/// </summary>
		public String FontFamily
		{
			get 
			{
				return _fontFamily;
			}
			set 
			{
				if (_fontFamily != value)
				{
					DataObjectImpl.ValidateStringValue(value, "FontFamily");
					DataObjectImpl.SetValue(this, FontFamilyProperty, value, null, ref _fontFamily);
				}
			}

		}

		/// <summary>
		/// Gets or sets the font style for the default text labels.
		/// </summary>
		public MVC.FontStyle FontStyle
		{
			get 
			{
				return _fontStyle;
			}
			set 
			{
				if (_fontStyle != value)
				{
					DataObjectImpl.SetValue(this, FontStyleProperty, value, null, ref _fontStyle);
				}
			}

		}

		/// <summary>
		/// Gets or sets the text for the 'on' position.
		/// </summary>
		public String OnText
		{
			get 
			{
				return _onText;
			}
			set 
			{
				if (_onText != value)
				{
					DataObjectImpl.ValidateStringValue(value, "OnText");
					DataObjectImpl.SetValue(this, OnTextProperty, value, null, ref _onText);
				}
			}

		}

		/// <summary>
		/// Gets or sets the foreground color for the 'on' position.
		/// </summary>
		public MVP.Color OnForeground
		{
			get 
			{
				return _onForeground;
			}
			set 
			{
				if (_onForeground != value)
				{
					DataObjectImpl.SetValue(this, OnForegroundProperty, value, null, ref _onForeground);
				}
			}

		}

		/// <summary>
		/// Gets or sets the background color for the 'on' position.
		/// </summary>
		public MVP.Color OnBackground
		{
			get 
			{
				return _onBackground;
			}
			set 
			{
				if (_onBackground != value)
				{
					DataObjectImpl.SetValue(this, OnBackgroundProperty, value, null, ref _onBackground);
				}
			}
		}
		/// <summary>
		/// Gets or sets the text for the 'off' position.
		/// </summary>
		public String OffText
		{
			get 
			{
				return _offText;
			}
			set 
			{
				if (_offText != value)
				{
					DataObjectImpl.ValidateStringValue(value, "OffText");
					DataObjectImpl.SetValue(this, OffTextProperty, value, null, ref _offText);
				}
			}

		}

		/// <summary>
		/// Gets or sets the foreground color for the 'off' position.
		/// </summary>
		public MVP.Color OffForeground
		{
			get 
			{
				return _offForeground;
			}
			set 
			{
				if (_offForeground != value)
				{
					DataObjectImpl.SetValue(this, OffForegroundProperty, value, null, ref _offForeground);
				}
			}

		}

		#endregion // Properties

        #region Methods
        protected virtual MVP.Color GetDefaultOnBackground()
		{
			return System.Windows.Media.Color.FromArgb((byte)255, (byte)0, (byte)127, (byte)234);
		}

		private static MVP.Color GetDefaultOnBackgroundFor(Switch obj)
		{
			return obj.GetDefaultOnBackground();
		}

		private static void LoadDefault(DataObject dataObject)
		{
			Switch target = (Switch)dataObject;
			target.FontFamily = ThemeDefaultValues.FontFamily;
			target.OnText = SR.On.ToUpper();
			target.OffText = SR.Off.ToUpper();
		}

		private static string GetSetDescription(DataProperty property, object value)
		{
			if (property == OnProperty && value is bool)
			{
				return (bool)value ? SR.SetOn : SR.SetOff;
			}

			return null;
		}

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

		private void Initialize()
		{
			On = true;
			FontSize = 15D;
			FontFamily = "Open Sans";
			FontStyle = MVC.FontStyle.Normal;
			OnText = String.Empty;
			OnForeground = MVP.Colors.White;
			OnBackground = GetDefaultOnBackground();
			OffText = String.Empty;
			OffForeground = MVP.Color.FromArgb((byte)255, (byte)119, (byte)119, (byte)119);
		}
		#endregion Methods

		#region DataObject Overrides

		/// <summary>
		/// Returns the <see cref="DataType"/> for the current object instance.
		/// </summary>
		/// <remarks>Instances of derived types should return their own type even when declared as a reference to a base type.</remarks>
		/// <returns>An instance of <see cref="DataType"/>.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteBool(OnProperty, _on);
			writer.WriteDouble(FontSizeProperty, _fontSize);
			writer.WriteString(FontFamilyProperty, _fontFamily);
			writer.WriteEnum(FontStyleProperty, _fontStyle, MVC.FontStyleDataType.Instance.Flags);
			writer.WriteString(OnTextProperty, _onText);
			writer.WriteObject(OnForegroundProperty, _onForeground);
			writer.WriteObject(OnBackgroundProperty, _onBackground);
			writer.WriteString(OffTextProperty, _offText);
			writer.WriteObject(OffForegroundProperty, _offForeground);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == OnProperty)
				return On;
			if (prop == FontSizeProperty)
				return FontSize;
			if (prop == FontFamilyProperty)
				return FontFamily;
			if (prop == FontStyleProperty)
				return FontStyle;
			if (prop == OnTextProperty)
				return OnText;
			if (prop == OnForegroundProperty)
				return OnForeground;
			if (prop == OnBackgroundProperty)
				return OnBackground;
			if (prop == OffTextProperty)
				return OffText;
			if (prop == OffForegroundProperty)
				return OffForeground;

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == OnProperty)
			{
				On = (bool)value;
				return;
			}
			if (prop == FontSizeProperty)
			{
				FontSize = (double)value;
				return;
			}
			if (prop == FontFamilyProperty)
			{
				FontFamily = (string)value;
				return;
			}
			if (prop == FontStyleProperty)
			{
				FontStyle = (MVC.FontStyle)value;
				return;
			}
			if (prop == OnTextProperty)
			{
				OnText = (string)value;
				return;
			}
			if (prop == OnForegroundProperty)
			{
				OnForeground = (MVP.Color)value;
				return;
			}
			if (prop == OnBackgroundProperty)
			{
				OnBackground = (MVP.Color)value;
				return;
			}
			if (prop == OffTextProperty)
			{
				OffText = (string)value;
				return;
			}
			if (prop == OffForegroundProperty)
			{
				OffForeground = (MVP.Color)value;
				return;
			}

			base.SetValue(prop, value);
		}

		#endregion // DataObject Overrides
	}
}
