using System;
using System.Linq;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Models.Data;
using System.IO;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Platforms;
using Color = System.Windows.Media.Color;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class PasswordBox : Text, IFocusable
	{
		public static readonly DataType DataTypeInstance;

		public static readonly DataProperty PasswordProperty;
		public static readonly DataProperty WatermarkTextProperty;
		public static readonly DataProperty BorderProperty;
		public static readonly DataProperty BackgroundProperty;
		public static readonly DataEvent TextChangedEvent;
		public static readonly DataEvent TextEmptyEvent;
		public static readonly DataEvent GotFocusEvent;
		public static readonly DataEvent LostFocusEvent;
		public static readonly DataEvent KeyDownEvent;
		public static readonly DataAction DoKeyDownAction;
		public static readonly DataAction DoTextChangedAction;
		public static readonly DataAction DoTextEmptyAction;
		public static readonly DataAction FocusAction;
		public static readonly DataAction ReleaseFocusAction;

		/// <summary>
		/// Returns the <see cref="System.Windows.Media.Color"/> to use for the <see cref="BorderProperty"/> if it has not been set.
		/// </summary>
		protected virtual Color GetDefaultBorder() { return Color.FromArgb(255, 185, 185, 185); }

		static PasswordBox()
		{
			DataTypeInstance = new DataType(
				"Infragistics.Prototypes.Model.Views.Controls", "PasswordBox", DataTypeKind.Class, typeof(PasswordBox), typeof(Text)
				, null
				, t => { return new PasswordBox(); }
				, LoadTypeMembers
				, null
			);

			PasswordProperty = DataProperty.Create(DataTypeInstance, "Password", typeof(string), string.Empty);
			WatermarkTextProperty = DataProperty.Create(DataTypeInstance, "WatermarkText", typeof(string), string.Empty);
			BorderProperty = DataProperty.Create(DataTypeInstance, "Border", ColorDataType.Instance, (PasswordBox obj) => GetDefaultBorderFor(obj));
			BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, System.Windows.Media.Colors.White);
			TextChangedEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "TextChanged");
			TextEmptyEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "TextEmpty");
			GotFocusEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "GotFocus");
			LostFocusEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "LostFocus");
			KeyDownEvent = DataEvent.Create<KeyEventArgs>(DataTypeInstance, "KeyDown");
			DoKeyDownAction = new DataAction(DataTypeInstance, "DoKeyDown", new[] { typeof(System.Windows.Input.Key), typeof(System.Windows.Input.ModifierKeys) }, (t, args) => ((PasswordBox)t).PerformDoKeyDown((System.Windows.Input.Key)args[0], (System.Windows.Input.ModifierKeys)args[1]), KeyDownEvent);
			DoTextChangedAction = new DataAction(DataTypeInstance, "DoTextChanged", Type.EmptyTypes, (t, args) => ((PasswordBox)t).PerformDoTextChanged(), TextChangedEvent);
			DoTextEmptyAction = new DataAction(DataTypeInstance, "DoTextEmpty", Type.EmptyTypes, (t, args) => ((PasswordBox)t).PerformDoTextEmpty(), TextEmptyEvent);
			FocusAction = new DataAction(DataTypeInstance, "Focus", Type.EmptyTypes, (t, args) => ((PasswordBox)t).PerformFocus(), GotFocusEvent);
			ReleaseFocusAction = new DataAction(DataTypeInstance, "ReleaseFocus", Type.EmptyTypes, (t, args) => ((PasswordBox)t).PerformReleaseFocus(), LostFocusEvent);
			#region Metadata Initialization

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			#region Generated Type Metadata

			// Block for designer metadata call:2
			{
				var metadata = new ControlDesignMetadata();
				metadata.Width = 120;
				metadata.Height = double.NaN;
				metadata.Index = 14;
				metadata.Category = ControlCategory.CommonContent;
				metadata.ControlName = "Password Box";
				metadata.ResizeDirection = ResizeDirections.Width | ResizeDirections.Height;
				var list = metadata.SearchTerms;
				list.Capacity = 3;
				list.Add("Text");
				list.Add("Input");
				list.Add("Field");
				DataObjectImpl.AddMetadata(DataTypeInstance, (DataObject)metadata);
			}
			#endregion
			#region Generated Property 'WatermarkText' Metadata

			DataObjectImpl.SetMetadataCapacity(WatermarkTextProperty, 1);
			#region Generated Property 'WatermarkText' Metadata

			// Block for designer property metadata call:1
			{
				var metadata = new PropertyDesignMetadata();
				metadata.Description = SR.Hint;
				DataObjectImpl.AddMetadata(WatermarkTextProperty, metadata);
			}
			#endregion
			#endregion
			#region Generated Property 'Border' Metadata

			DataObjectImpl.SetMetadataCapacity(BorderProperty, 1);
			#region Generated Property 'Border' Metadata

			// Block for designer property metadata call:0
			{
				var metadata = new PropertyDesignMetadata();
				metadata.Description = SR.BorderColor;
				DataObjectImpl.AddMetadata(BorderProperty, metadata);
			}
			#endregion
			#endregion
			#region Generated Property 'FocusAction' Metadata

			DataObjectImpl.SetMetadataCapacity(FocusAction, 1);
			#region Generated Property 'FocusAction' Metadata

			// Block for designer property metadata call:0
			{
				var metadata = new DesignActionMetadata();
				metadata.ShortName = SR.FocusActionName;
				metadata.Ignore = true;
				DataObjectImpl.AddMetadata(FocusAction, metadata);
			}
			#endregion
			#endregion
			#region Generated Property 'ReleaseFocusAction' Metadata

			DataObjectImpl.SetMetadataCapacity(ReleaseFocusAction, 1);
			#region Generated Property 'ReleaseFocusAction' Metadata

			// Block for designer property metadata call:0
			{
				var metadata = new DesignActionMetadata();
				metadata.ShortName = SR.ReleaseFocusActionName;
				metadata.Ignore = true;
				DataObjectImpl.AddMetadata(ReleaseFocusAction, metadata);
			}
			#endregion
			#endregion
			#region Generated Event Metadata

			// Declare variable reused anytime an object is created in metadata code:
			var collection = null as DataCollection<InputKind>;

			// Block for designer event metadata call:1
			{
				DataObjectImpl.SetMetadataCapacity(TextChangedEvent, 1);
				var metadata = new DesignEventMetadata(TextChangedEvent);
				collection = metadata.InputKinds;
				collection.Capacity = 1;
				collection.Add(InputKind.Keyboard);
				DataObjectImpl.AddMetadata(TextChangedEvent, metadata);
			}
			#endregion
			#region Generated Event Metadata

			// Declare variable reused anytime an object is created in metadata code:
			var collection1 = null as DataCollection<InputKind>;

			// Block for designer event metadata call:3
			{
				DataObjectImpl.SetMetadataCapacity(TextEmptyEvent, 1);
				var metadata = new DesignEventMetadata(TextEmptyEvent);
				collection1 = metadata.InputKinds;
				collection1.Capacity = 1;
				collection1.Add(InputKind.Keyboard);
				DataObjectImpl.AddMetadata(TextEmptyEvent, metadata);
			}
			#endregion
			#region Generated Event Metadata

			// Declare variable reused anytime an object is created in metadata code:
			var collection2 = null as DataCollection<InputKind>;

			// Block for designer event metadata call:0
			{
				DataObjectImpl.SetMetadataCapacity(GotFocusEvent, 1);
				var metadata = new DesignEventMetadata(GotFocusEvent);
				metadata.AutoRevertEvent = LostFocusEvent;
				metadata.AutoRevertByDefault = true;
				collection2 = metadata.InputKinds;
				collection2.Capacity = 1;
				collection2.Add(InputKind.Any);
				DataObjectImpl.AddMetadata(GotFocusEvent, metadata);
			}
			#endregion
			#region Generated Event Metadata

			// Declare variable reused anytime an object is created in metadata code:
			var collection3 = null as DataCollection<InputKind>;

			// Block for designer event metadata call:0
			{
				DataObjectImpl.SetMetadataCapacity(LostFocusEvent, 1);
				var metadata = new DesignEventMetadata(LostFocusEvent);
				collection3 = metadata.InputKinds;
				collection3.Capacity = 1;
				collection3.Add(InputKind.Any);
				DataObjectImpl.AddMetadata(LostFocusEvent, metadata);
			}
			#endregion
			#endregion
		}

		public PasswordBox()
		{
			this.Initialize();
		}

		/// <summary>
		/// Invokes the <see cref="DoKeyDownAction"/>, which raises the <see cref="KeyDownEvent"/>.
		/// Each method can be treated as an event handler and subscribed to the event.
		/// </summary>
		/// <param name="key">Corresponds to the 'key' argument of the same name in the <see cref="KeyDownEvent"/> .</param>
		/// <param name="modifiers">Corresponds to the 'modifiers' argument of the same name in the <see cref="KeyDownEvent"/> .</param>
		public void DoKeyDown(System.Windows.Input.Key key, System.Windows.Input.ModifierKeys modifiers)
		{
			DataObjectImpl.Invoke(this, DoKeyDownAction, new System.Action<System.Windows.Input.Key, System.Windows.Input.ModifierKeys>(this.PerformDoKeyDown), key, modifiers);
		}

		/// <summary>
		/// Invokes the <see cref="DoTextChangedAction"/>, which raises the <see cref="TextChangedEvent"/>.
		/// Each method can be treated as an event handler and subscribed to the event.
		/// </summary>
		public void DoTextChanged()
		{
			DataObjectImpl.Invoke(this, DoTextChangedAction, new System.Action(this.PerformDoTextChanged));
		}

		/// <summary>
		/// Invokes the <see cref="DoTextEmptyAction"/>, which raises the <see cref="TextEmptyEvent"/>.
		/// Each method can be treated as an event handler and subscribed to the event.
		/// </summary>
		public void DoTextEmpty()
		{
			DataObjectImpl.Invoke(this, DoTextEmptyAction, new System.Action(this.PerformDoTextEmpty));
		}

		/// <summary>
		/// Invokes the <see cref="FocusAction"/>.
		/// Provides <see cref="PerformFocus"/> as the <see cref="System.Action"/>, which raises the <see cref="GotFocusEvent"/>.
		/// </summary>
		public void Focus()
		{
			DataObjectImpl.Invoke(this, FocusAction, new System.Action(this.PerformFocus));
		}

		/// <summary>
		/// Invokes the <see cref="ReleaseFocusAction"/>.
		/// Provides <see cref="PerformReleaseFocus"/> as the <see cref="System.Action"/>, which raises the <see cref="LostFocusEvent"/>.
		/// </summary>
		public void ReleaseFocus()
		{
			DataObjectImpl.Invoke(this, ReleaseFocusAction, new System.Action(this.PerformReleaseFocus));
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 14;
			collection.Add(PasswordProperty);
			collection.Add(WatermarkTextProperty);
			collection.Add(BorderProperty);
			collection.Add(BackgroundProperty);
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

		/// <summary>
		/// Returns the <see cref="DataType"/>.
		/// </summary>
		public override DataType GetDataType()
		{
			return PasswordBox.DataTypeInstance;
		}

		/// <summary>
		/// Asks the object to write its property values.
		/// </summary>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(PasswordBox.PasswordProperty, _password);
			writer.WriteString(PasswordBox.WatermarkTextProperty, _watermarkText);
			writer.WriteObject(PasswordBox.BorderProperty, _border);
			writer.WriteObject(PasswordBox.BackgroundProperty, _background);
			base.WriteValues(writer);

		}

		/// <summary>
		/// Returns the value of a property.
		/// </summary>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 6:
					if (prop == BorderProperty) 
					{
						return this.Border;
					}
					break;
				case 8:
					if (prop == PasswordProperty) 
					{
						return this.Password;
					}
					break;
				case 10:
					if (prop == BackgroundProperty) 
					{
						return this.Background;
					}
					break;
				case 13:
					if (prop == WatermarkTextProperty) 
					{
						return this.WatermarkText;
					}
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of a property.
		/// </summary>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 6:
					if (prop == BorderProperty) 
					{
						this.Border = (Color)value;
						return;
					}
					break;
				case 8:
					if (prop == PasswordProperty) 
					{
						this.Password = (string)value;
						return;
					}
					break;
				case 10:
					if (prop == BackgroundProperty) 
					{
						this.Background = (Color)value;
						return;
					}
					break;
				case 13:
					if (prop == WatermarkTextProperty) 
					{
						this.WatermarkText = (string)value;
						return;
					}
					break;
			}
			base.SetValue(prop, value);
		}
		private static Color GetDefaultBorderFor(PasswordBox obj) { return obj.GetDefaultBorder(); }

	}

	partial class PasswordBox
	{
		private void PerformDoKeyDown(System.Windows.Input.Key key, System.Windows.Input.ModifierKeys modifiers)
		{
			base.Raise(KeyDownEvent, new KeyEventArgs(key, modifiers));
		}

		private void PerformDoTextChanged()
		{
			base.Raise(TextChangedEvent, EventArgs.Empty);
		}

		private void PerformDoTextEmpty()
		{
			base.Raise(TextEmptyEvent, EventArgs.Empty);
		}

		private void PerformFocus()
		{
			base.Raise(GotFocusEvent, EventArgs.Empty);
		}

		private void PerformReleaseFocus()
		{
			base.Raise(LostFocusEvent, EventArgs.Empty);
		}

		private void Initialize()
		{
			Password = string.Empty;

			WatermarkText = string.Empty;

			Border = this.GetDefaultBorder();

			Background = System.Windows.Media.Colors.White;
		}
	}

	partial class PasswordBox
	{
		private string _password;

		/// <summary>
		/// Gets or sets the value for the <see cref="DataProperty"/> named <see cref="PasswordProperty"/>.
		/// </summary>
		public string Password
		{
			get { return _password; }
			set
			{
				if (_password != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Password");
					DataObjectImpl.SetValue(this, PasswordProperty, value, null, ref _password);
				}
			}
		}	
	}

	partial class PasswordBox
	{
		private string _watermarkText;

		/// <summary>
		/// Gets or sets the value for the <see cref="DataProperty"/> named <see cref="WatermarkTextProperty"/>.
		/// </summary>
		public string WatermarkText
		{
			get { return _watermarkText; }
			set
			{
				if (_watermarkText != value)
				{
					DataObjectImpl.ValidateStringValue(value, "WatermarkText");
					DataObjectImpl.SetValue(this, WatermarkTextProperty, value, null, ref _watermarkText);
				}
			}
		}	
	}

	partial class PasswordBox
	{
		private Color _border;

		/// <summary>
		/// Gets or sets the value for the <see cref="DataProperty"/> named <see cref="BorderProperty"/>.
		/// </summary>
		public Color Border
		{
			get { return _border; }
			set
			{
				if (_border != value)
				{
					DataObjectImpl.SetValue(this, BorderProperty, value, null, ref _border);
				}
			}
		}	
	}

	partial class PasswordBox
	{
		private Color _background;

		/// <summary>
		/// Gets or sets the value for the <see cref="DataProperty"/> named <see cref="BackgroundProperty"/>.
		/// </summary>
		public Color Background
		{
			get { return _background; }
			set
			{
				if (_background != value)
				{
					DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
				}
			}
		}	
	}

	partial class PasswordBox
	{
		/// <summary>
		/// Notifies of the <see cref="TextChangedEvent"/>
		/// </summary>
		public event EventHandler<EventArgs> TextChanged
		{
			add { DataObjectImpl.Subscribe(this, TextChangedEvent, value); }
			remove { DataObjectImpl.Unsubscribe(this, value); }
		}
	}

	partial class PasswordBox
	{
		/// <summary>
		/// Notifies of the <see cref="TextEmptyEvent"/>
		/// </summary>
		public event EventHandler<EventArgs> TextEmpty
		{
			add { DataObjectImpl.Subscribe(this, TextEmptyEvent, value); }
			remove { DataObjectImpl.Unsubscribe(this, value); }
		}
	}

	partial class PasswordBox
	{
		/// <summary>
		/// Notifies of the <see cref="GotFocusEvent"/>
		/// </summary>
		public event EventHandler<EventArgs> GotFocus
		{
			add { DataObjectImpl.Subscribe(this, GotFocusEvent, value); }
			remove { DataObjectImpl.Unsubscribe(this, value); }
		}
	}

	partial class PasswordBox
	{
		/// <summary>
		/// Notifies of the <see cref="LostFocusEvent"/>
		/// </summary>
		public event EventHandler<EventArgs> LostFocus
		{
			add { DataObjectImpl.Subscribe(this, LostFocusEvent, value); }
			remove { DataObjectImpl.Unsubscribe(this, value); }
		}
	}

	partial class PasswordBox
	{
		/// <summary>
		/// Notifies of the <see cref="KeyDownEvent"/>
		/// </summary>
		public event EventHandler<KeyEventArgs> KeyDown
		{
			add { DataObjectImpl.Subscribe(this, KeyDownEvent, value); }
			remove { DataObjectImpl.Unsubscribe(this, value); }
		}
	}
}
