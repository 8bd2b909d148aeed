using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Media;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	
	// NB: Do not edit this source file directly, it is generated from modelling data
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class CheckBox : Text
	{
		#region DataType
		public static readonly DataType DataTypeInstance = new DataType(
				  "Infragistics.Prototypes.Model.Views.Controls",
				  "CheckBox",
				  DataTypeKind.Object, 
				  typeof(CheckBox), 
				  typeof(Text),
				  null, 
				  (DataType t) => new CheckBox(), 
				  LoadTypeMembers,
				  null);

		public CheckBox()
		{
			this.Initialize();
		}
		#endregion // DataType

		#region Metadata
		#region Text
		public static readonly DataProperty TextProperty = DataProperty.Create(
			  DataTypeInstance,
			  "Text",
			  typeof(string),
			  string.Empty );

		private string _text;
		#endregion // Text
		#region IsChecked
		public static readonly DataProperty IsCheckedProperty = DataProperty.Create(
			  DataTypeInstance,
			  "IsChecked",
			  typeof(bool),
			  false );

		private bool _isChecked;
		#endregion // IsChecked
		#region TextPosition
		public static readonly DataProperty TextPositionProperty = DataProperty.Create(
			  DataTypeInstance,
			  "TextPosition",
			  Infragistics.Prototypes.Model.HorizontalPositionDataType.Instance,
			  Infragistics.Prototypes.Model.HorizontalPosition.Right );

		private HorizontalPosition _textPosition;
		#endregion // TextPosition
		#region IsTextVisible
		public static readonly DataProperty IsTextVisibleProperty = DataProperty.Create(
			  DataTypeInstance,
			  "IsTextVisible",
			  typeof(bool),
			  true );

		private bool _isTextVisible;
		#endregion // IsTextVisible

		#region Events
		#region Checked
		public event EventHandler<EventArgs> Checked
		{
			add { DataObjectImpl.Subscribe(this, CheckedEvent, value); }
			remove { DataObjectImpl.Unsubscribe(this, value); }
		}
		public static readonly DataEvent CheckedEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "Checked");
		#endregion // Checked
		#region Unchecked
		public event EventHandler<EventArgs> Unchecked
		{
			add { DataObjectImpl.Subscribe(this, UncheckedEvent, value); }
			remove { DataObjectImpl.Unsubscribe(this, value); }
		}
		public static readonly DataEvent UncheckedEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "Unchecked");
		#endregion // Unchecked
		#endregion // Events

		#region Actions
		#region LoadDefault
		private static void LoadDefault(DataObject obj)
		{
			var instance = (CheckBox)obj;

			instance.Text = "CheckBox";
		} 
		#endregion // LoadDefault
		#region Check
		public void Check()
		{
			DataObjectImpl.Invoke(this, CheckAction, PerformCheck);
		}

		public static readonly DataAction CheckAction = new DataAction(
			DataTypeInstance,
			"Check",
			null,
			(DataObject t, object[] args) => ((CheckBox)t).PerformCheck() );

		private void PerformCheck()
		{
			this.IsChecked = true; 
		}
		#endregion // Check
		#region Uncheck
		public void Uncheck()
		{
			DataObjectImpl.Invoke(this, UncheckAction, PerformUncheck);
		}

		public static readonly DataAction UncheckAction = new DataAction(
			DataTypeInstance,
			"Uncheck",
			null,
			(DataObject t, object[] args) => ((CheckBox)t).PerformUncheck() );

		private void PerformUncheck()
		{
			this.IsChecked = false; 
		}
		#endregion // Uncheck

		#endregion  // Actions

		#region LoadTypeMembers
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 8;
			collection.Add(TextProperty);
			collection.Add(IsCheckedProperty);
			collection.Add(TextPositionProperty);
			collection.Add(IsTextVisibleProperty);
			collection.Add(CheckAction);
			collection.Add(UncheckAction);
			collection.Add(CheckedEvent);
			collection.Add(UncheckedEvent);
		}
		#endregion // LoadTypeMembers

		#region Static Constructor
		static CheckBox()
		{
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			var tmControlMetadata = new ControlDesignMetadata();
			tmControlMetadata.Width = double.NaN;
			tmControlMetadata.Height = double.NaN;
			tmControlMetadata.LoadDefault = LoadDefault;
			var tmSearchTerms = tmControlMetadata.SearchTerms;
			tmSearchTerms.Capacity = 3;

			tmSearchTerms.Add("Option");
			tmSearchTerms.Add("On/Off");
			tmSearchTerms.Add("Toggle");
			tmControlMetadata.ResizeDirection = ResizeDirections.HorizontalVertical;
			tmControlMetadata.ControlName = "Checkbox";
			tmControlMetadata.Index = 16;
			tmControlMetadata.Category = ControlCategory.CommonContent;
			tmControlMetadata.TextProperty = CheckBox.TextProperty;
			tmControlMetadata.ResizeKeepsProportions = true;
			tmControlMetadata.SupportsResponsive = true;

			DataObjectImpl.AddMetadata(DataTypeInstance,tmControlMetadata);
			DataObjectImpl.SetMetadataCapacity(IsCheckedProperty, 1);

			var tmPropMetadata = new PropertyDesignMetadata();
			tmPropMetadata.Description = SR.IsChecked;
			DataObjectImpl.AddMetadata(IsCheckedProperty,tmPropMetadata);
			DataObjectImpl.SetMetadataCapacity(CheckAction, 1);
			DataObjectImpl.AddMetadata(CheckAction, new DesignActionMetadata());
			DataObjectImpl.SetMetadataCapacity(UncheckAction, 1);
			DataObjectImpl.AddMetadata(UncheckAction, new DesignActionMetadata());
		}

		#endregion // Static Constructor
		#endregion // Metadata

		#region GetDataType
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion // GetDataType

		#region WriteValues
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(TextProperty, _text );
			writer.WriteBool(IsCheckedProperty, _isChecked );
			writer.WriteEnum(TextPositionProperty, _textPosition, Infragistics.Prototypes.Model.HorizontalPositionDataType.Instance.Flags);
			writer.WriteBool(IsTextVisibleProperty, _isTextVisible );
			base.WriteValues(writer);
		}
		#endregion // WriteValues

		#region GetValue
		protected override object GetValue( DataProperty prop, bool createDefaultInstance)
		{
			#pragma warning disable 1717
			switch (prop.Name.Length)
			{
				case 4: // Text
					if (prop == TextProperty)
						return this.Text;
					break;

				case 9: // IsChecked
					if (prop == IsCheckedProperty)
						return this.IsChecked;
					break;

				case 12: // TextPosition
					if (prop == TextPositionProperty)
						return this.TextPosition;
					break;

				case 13: // IsTextVisible
					if (prop == IsTextVisibleProperty)
						return this.IsTextVisible;
					break;

			}			
			#pragma warning restore

			return base.GetValue(prop, createDefaultInstance);
		}
		#endregion // GetValue

		#region SetValue
		protected override void SetValue(DataProperty prop, object value)
		{
			#pragma warning disable 1717
			switch (prop.Name.Length)
			{
				case 4: // Text
					if (prop == TextProperty)
					{
						this.Text = (string)value;
						return;
					}
					break;

				case 9: // IsChecked
					if (prop == IsCheckedProperty)
					{
						this.IsChecked = (bool)value;
						return;
					}
					break;

				case 12: // TextPosition
					if (prop == TextPositionProperty)
					{
						this.TextPosition = (HorizontalPosition)value;
						return;
					}
					break;

				case 13: // IsTextVisible
					if (prop == IsTextVisibleProperty)
					{
						this.IsTextVisible = (bool)value;
						return;
					}
					break;

			}			
			#pragma warning restore

			base.SetValue(prop, value);
		}
		#endregion // SetValue

		#region Initialize
		private void Initialize()
		{
			this.Text = string.Empty;
			this.TextPosition = Infragistics.Prototypes.Model.HorizontalPosition.Right;
			this.IsTextVisible = true;
		}
		#endregion // Initialize

		#region Properties
		#region Text
		public string Text
		{
			get { return _text; }
			set { if (_text != value) { DataObjectImpl.ValidateStringValue(value, "Text"); DataObjectImpl.SetValue(this, TextProperty, value, null, ref _text); } }
		}
		#endregion // Text
		#region IsChecked
		public bool IsChecked
		{
			get { return _isChecked; }
			set { if (_isChecked != value) DataObjectImpl.SetValue(this, IsCheckedProperty, value, null, ref _isChecked); }
		}
		#endregion // IsChecked
		#region TextPosition
		public HorizontalPosition TextPosition
		{
			get { return _textPosition; }
			set { if (_textPosition != value) DataObjectImpl.SetValue(this, TextPositionProperty, value, null, ref _textPosition); }
		}
		#endregion // TextPosition
		#region IsTextVisible
		public bool IsTextVisible
		{
			get { return _isTextVisible; }
			set { if (_isTextVisible != value) DataObjectImpl.SetValue(this, IsTextVisibleProperty, value, null, ref _isTextVisible); }
		}
		#endregion // IsTextVisible
		#endregion // Properties
	}

}
