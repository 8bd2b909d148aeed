using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// This class is auto-generated. Do not edit.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public  class TextBox : Text, IFocusable
	{
		#region Type Members
		// Type
		public readonly static DataType DataTypeInstance;
		static TextBox()
		{
			DataTypeInstance = new DataType(
				"Infragistics.Prototypes.Model.Views.Controls",
				"TextBox",
				DataTypeKind.Object,
				typeof(TextBox),
				typeof(Text),
				null,
				(t) => new TextBox(),
				LoadTypeMembers,
				null
			);

			// Properties
			TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty, DataPropertyFlags.None);
			WatermarkTextProperty = DataProperty.Create(DataTypeInstance, "WatermarkText", typeof(string), string.Empty, DataPropertyFlags.None);
			BorderProperty = DataProperty.Create<TextBox, Color>(DataTypeInstance, "Border", ColorDataType.Instance, (obj) => GetDefaultBorderFor(obj), DataPropertyFlags.None);
			BackgroundProperty = DataProperty.Create<TextBox, Color>(DataTypeInstance, "Background", ColorDataType.Instance, (obj) => GetDefaultBackgroundFor(obj), DataPropertyFlags.None);
			AlignProperty = DataProperty.Create(DataTypeInstance, "Align", TextAlignmentDataType.Instance, TextAlignment.Left, DataPropertyFlags.None);

			// Events
			TextChangedEvent = DataEvent.Create<EventArgs>
			(
				DataTypeInstance,
				"TextChanged"
			);
			TextEmptyEvent = DataEvent.Create<EventArgs>
			(
				DataTypeInstance,
				"TextEmpty"
			);
			GotFocusEvent = DataEvent.Create<EventArgs>
			(
				DataTypeInstance,
				"GotFocus"
			);
			LostFocusEvent = DataEvent.Create<EventArgs>
			(
				DataTypeInstance,
				"LostFocus"
			);
			KeyDownEvent = DataEvent.Create<KeyEventArgs>
			(
				DataTypeInstance,
				"KeyDown"
			);

			// Actions
			DoKeyDownAction = new DataAction(
				DataTypeInstance,
				"DoKeyDown",
				new Type[] { typeof( Primitives.Key) ,typeof( Primitives.ModifierKeys) },
				(t, args) => ((TextBox)t).PerformDoKeyDown( (Primitives.Key)args[0] ,(Primitives.ModifierKeys)args[1]),
				KeyDownEvent
			);
			DoTextChangedAction = new DataAction(
				DataTypeInstance,
				"DoTextChanged",
				null,
				(t, args) => ((TextBox)t).PerformDoTextChanged( ),
				TextChangedEvent
			);
			DoTextEmptyAction = new DataAction(
				DataTypeInstance,
				"DoTextEmpty",
				null,
				(t, args) => ((TextBox)t).PerformDoTextEmpty( ),
				TextEmptyEvent
			);
			FocusAction = new DataAction(
				DataTypeInstance,
				"Focus",
				null,
				(t, args) => ((TextBox)t).PerformFocus( ),
				GotFocusEvent
			);
			ReleaseFocusAction = new DataAction(
				DataTypeInstance,
				"ReleaseFocus",
				null,
				(t, args) => ((TextBox)t).PerformReleaseFocus( ),
				LostFocusEvent
			);

			// Type metadata
			DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );
			var metadata = new ControlDesignMetadata();
			metadata.Width = 120;
			metadata.Height = double.NaN;
			metadata.Index = 13;
			metadata.Category = ControlCategory.CommonContent;
			metadata.ControlName = "Textbox";
			metadata.ResizeDirection = Model.Design.ResizeDirections.Horizontal | Model.Design.ResizeDirections.Diagonal;
				var dc = metadata.SearchTerms;
				dc.Capacity = 3;

				dc.Add( "Text" );
				dc.Add( "Input" );
				dc.Add( "Field" );
			metadata.SupportsResponsive = true;
		 	DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

			// WatermarkText metadata
			DataObjectImpl.SetMetadataCapacity( WatermarkTextProperty, 1 );
			var watermarkTextMetadata = new PropertyDesignMetadata();
			watermarkTextMetadata.Description = SR.Hint;
			DataObjectImpl.AddMetadata(WatermarkTextProperty, watermarkTextMetadata);

			// Border metadata
			DataObjectImpl.SetMetadataCapacity( BorderProperty, 1 );
			var borderMetadata = new PropertyDesignMetadata();
			borderMetadata.Description = SR.BorderColor;
			DataObjectImpl.AddMetadata(BorderProperty, borderMetadata);

			// Focus metadata
			DataObjectImpl.SetMetadataCapacity( FocusAction, 1 );
			var focusMetadata = new DesignActionMetadata();
			focusMetadata.ShortName = SR.FocusActionName;
			focusMetadata.Ignore = true;
			DataObjectImpl.AddMetadata(FocusAction, focusMetadata);

			// ReleaseFocus metadata
			DataObjectImpl.SetMetadataCapacity( ReleaseFocusAction, 1 );
			var releaseFocusMetadata = new DesignActionMetadata();
			releaseFocusMetadata.ShortName = SR.ReleaseFocusActionName;
			releaseFocusMetadata.Ignore = true;
			DataObjectImpl.AddMetadata(ReleaseFocusAction, releaseFocusMetadata);

			// TextChanged metadata
			DataObjectImpl.SetMetadataCapacity( TextChangedEvent, 1 );
			var textChangedMetadata = new DesignEventMetadata(TextChangedEvent);
				var textChangedKinds = textChangedMetadata.InputKinds;
				textChangedKinds.Capacity = 1;
				textChangedKinds.Add( InputKind.Keyboard );
			DataObjectImpl.AddMetadata(TextChangedEvent, textChangedMetadata);

			// TextEmpty metadata
			DataObjectImpl.SetMetadataCapacity( TextEmptyEvent, 1 );
			var textEmptyMetadata = new DesignEventMetadata(TextEmptyEvent);
				var textEmptyKinds = textEmptyMetadata.InputKinds;
				textEmptyKinds.Capacity = 1;
				textEmptyKinds.Add( InputKind.Keyboard );
			DataObjectImpl.AddMetadata(TextEmptyEvent, textEmptyMetadata);

			// GotFocus metadata
			DataObjectImpl.SetMetadataCapacity( GotFocusEvent, 1 );
			var gotFocusMetadata = new DesignEventMetadata(GotFocusEvent);
			gotFocusMetadata.AutoRevertEvent = LostFocusEvent;
			gotFocusMetadata.AutoRevertByDefault = true;
				var gotFocusKinds = gotFocusMetadata.InputKinds;
				gotFocusKinds.Capacity = 1;
				gotFocusKinds.Add( InputKind.Any );
			DataObjectImpl.AddMetadata(GotFocusEvent, gotFocusMetadata);

			// LostFocus metadata
			DataObjectImpl.SetMetadataCapacity( LostFocusEvent, 1 );
			var lostFocusMetadata = new DesignEventMetadata(LostFocusEvent);
				var lostFocusKinds = lostFocusMetadata.InputKinds;
				lostFocusKinds.Capacity = 1;
				lostFocusKinds.Add( InputKind.Any );
			DataObjectImpl.AddMetadata(LostFocusEvent, lostFocusMetadata);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 15;
			collection.Add(TextProperty);
			collection.Add(WatermarkTextProperty);
			collection.Add(BorderProperty);
			collection.Add(BackgroundProperty);
			collection.Add(AlignProperty);
			collection.Add(DoKeyDownAction);
			collection.Add(DoTextChangedAction);
			collection.Add(DoTextEmptyAction);
			collection.Add(FocusAction);
			collection.Add(ReleaseFocusAction);
			collection.Add(TextChangedEvent);
			collection.Add(TextEmptyEvent);
			collection.Add(GotFocusEvent);
			collection.Add(LostFocusEvent);
			collection.Add(KeyDownEvent);
		}
		#endregion // Type Members

		#region Properties
		// Text

#line 456

		public static readonly DataProperty TextProperty;

		private string _text;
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
					this.SetValue(TextProperty, value, null, ref this._text);
				}
			}
		}

		// WatermarkText

#line 460

		public static readonly DataProperty WatermarkTextProperty;

		private string _watermarkText;
		public string WatermarkText
		{
			get
			{
				return _watermarkText;
			}
			set
			{
				if (_watermarkText != value)
				{
				
					DataObjectImpl.ValidateStringValue(value, "WatermarkText");
					this.SetValue(WatermarkTextProperty, value, null, ref this._watermarkText);
				}
			}
		}

		// Border

#line 464

		public static readonly DataProperty BorderProperty;

		private Color _border;
		public Color Border
		{
			get
			{
				return _border;
			}
			set
			{
				if (_border != value)
				{
				
					this.SetValue(BorderProperty, value, null, ref this._border);
				}
			}
		}

		// Background

#line 468

		public static readonly DataProperty BackgroundProperty;

		private Color _background;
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
				
					this.SetValue(BackgroundProperty, value, null, ref this._background);
				}
			}
		}

		// Align

#line 475

		public static readonly DataProperty AlignProperty;

		private TextAlignment _align;
		public TextAlignment Align
		{
			get
			{
				return _align;
			}
			set
			{
				if (_align != value)
				{
				
					this.SetValue(AlignProperty, value, null, ref this._align);
				}
			}
		}
		#endregion // Properties

		#region Methods
		// DoKeyDown

#pragma warning disable 109

#line 481
		new public void DoKeyDown(Primitives.Key key, Primitives.ModifierKeys modifiers)
		{
			this.Invoke(DoKeyDownAction, this.PerformDoKeyDown, key, modifiers );
		}

#pragma warning restore 109

		private void PerformDoKeyDown(Primitives.Key key, Primitives.ModifierKeys modifiers)
		{
#line 482
			this.Raise(KeyDownEvent, new KeyEventArgs( key, modifiers));
		}

		// DoTextChanged

#pragma warning disable 109

#line 485
		new public void DoTextChanged()
		{
			this.Invoke(DoTextChangedAction, this.PerformDoTextChanged );
		}

#pragma warning restore 109

		private void PerformDoTextChanged()
		{
#line 486
			this.Raise(TextChangedEvent, EventArgs.Empty);
		}

		// DoTextEmpty

#pragma warning disable 109

#line 488
		new public void DoTextEmpty()
		{
			this.Invoke(DoTextEmptyAction, this.PerformDoTextEmpty );
		}

#pragma warning restore 109

		private void PerformDoTextEmpty()
		{
#line 489
			this.Raise(TextEmptyEvent, EventArgs.Empty);
		}

		// Focus

#pragma warning disable 109

#line 491
		new public void Focus()
		{
			this.Invoke(FocusAction, this.PerformFocus );
		}

#pragma warning restore 109

		private void PerformFocus()
		{
#line 492
			this.Raise(GotFocusEvent, EventArgs.Empty);
		}

		// ReleaseFocus

#pragma warning disable 109

#line 494
		new public void ReleaseFocus()
		{
			this.Invoke(ReleaseFocusAction, this.PerformReleaseFocus );
		}

#pragma warning restore 109

		private void PerformReleaseFocus()
		{
#line 495
			this.Raise(LostFocusEvent, EventArgs.Empty);
		}
		#endregion // Methods

		#region Events
		// TextChanged

#line 497

		new public event EventHandler<EventArgs> TextChanged
		{
			add { this.Subscribe(TextChangedEvent, value); }
			remove { this.Unsubscribe(value); }
		}
		// TextEmpty

#line 498

		new public event EventHandler<EventArgs> TextEmpty
		{
			add { this.Subscribe(TextEmptyEvent, value); }
			remove { this.Unsubscribe(value); }
		}
		// GotFocus

#line 499

		new public event EventHandler<EventArgs> GotFocus
		{
			add { this.Subscribe(GotFocusEvent, value); }
			remove { this.Unsubscribe(value); }
		}
		// LostFocus

#line 500

		new public event EventHandler<EventArgs> LostFocus
		{
			add { this.Subscribe(LostFocusEvent, value); }
			remove { this.Unsubscribe(value); }
		}
		// KeyDown

#line 504

		new public event EventHandler<KeyEventArgs> KeyDown
		{
			add { this.Subscribe(KeyDownEvent, value); }
			remove { this.Unsubscribe(value); }
		}
		#endregion // Events

		#region Event Members
		// TextChanged
		public readonly static DataEvent TextChangedEvent;
		// TextEmpty
		public readonly static DataEvent TextEmptyEvent;
		// GotFocus
		public readonly static DataEvent GotFocusEvent;
		// LostFocus
		public readonly static DataEvent LostFocusEvent;
		// KeyDown
		public readonly static DataEvent KeyDownEvent;
		#endregion // Event Members

		#region Action Members
		// DoKeyDown
		public readonly static DataAction DoKeyDownAction;

		// DoTextChanged
		public readonly static DataAction DoTextChangedAction;

		// DoTextEmpty
		public readonly static DataAction DoTextEmptyAction;

		// Focus
		public readonly static DataAction FocusAction;

		// ReleaseFocus
		public readonly static DataAction ReleaseFocusAction;
		#endregion // Action Members

		#region Non-Generated Source
		#region Initialization & Defaults

		public TextBox()
		{
			this.Initialize();
		}

		private void Initialize()
		{
			this.Text = string.Empty;
			this.WatermarkText = string.Empty;
			this.Border = this.GetDefaultBorder();
			this.Background = this.GetDefaultBackground();
			this.Align = TextAlignment.Left;
		}

		/// <summary>
		/// Gets the default value for the 'Border' property
		/// Using this method allows tools to make use of this functionality without assuming construction semantics.
		/// </summary>
		/// <returns></returns>
		protected virtual Color GetDefaultBorder()
		{
			return Color.FromArgb(255, 185, 185, 185);
		}

		/// <summary>
		/// Gets the default value for the 'Background' property
		/// Using this method allows tools to make use of this functionality without assuming construction semantics.
		/// </summary>
		/// <returns></returns>
		protected virtual Color GetDefaultBackground()
		{
			return Colors.White;
		}
		#endregion //Initialization & Defaults

		#region Other

		private static Color GetDefaultBorderFor(TextBox obj)
		{
			return obj.GetDefaultBorder();
		}

		private static Color GetDefaultBackgroundFor(TextBox obj)
		{
			return obj.GetDefaultBackground();
		}
		#endregion //Other
		#endregion // Non-Generated Source

		#region Serialization
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(TextProperty, this._text);
			writer.WriteString(WatermarkTextProperty, this._watermarkText);
			writer.WriteObject(BorderProperty, this._border);
			writer.WriteObject(BackgroundProperty, this._background);
			writer.WriteObject(AlignProperty, this._align);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 4: // Text
					if ((object)prop == (object)TextProperty) return this.Text;
					break;
				case 5: // Align
					if ((object)prop == (object)AlignProperty) return this.Align;
					break;
				case 6: // Border
					if ((object)prop == (object)BorderProperty) return this.Border;
					break;
				case 10: // Background
					if ((object)prop == (object)BackgroundProperty) return this.Background;
					break;
				case 13: // WatermarkText
					if ((object)prop == (object)WatermarkTextProperty) return this.WatermarkText;
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 4: // Text
					if ((object)prop == (object)TextProperty) this.Text = (string)value;
					else base.SetValue(prop, value);
					break;
				case 5: // Align
					if ((object)prop == (object)AlignProperty) this.Align = (TextAlignment)value;
					else base.SetValue(prop, value);
					break;
				case 6: // Border
					if ((object)prop == (object)BorderProperty) this.Border = (Color)value;
					else base.SetValue(prop, value);
					break;
				case 10: // Background
					if ((object)prop == (object)BackgroundProperty) this.Background = (Color)value;
					else base.SetValue(prop, value);
					break;
				case 13: // WatermarkText
					if ((object)prop == (object)WatermarkTextProperty) this.WatermarkText = (string)value;
					else base.SetValue(prop, value);
					break;
				default:
					base.SetValue(prop, value);
					break;
			}
		}
		#endregion // Serialization
	}
}
