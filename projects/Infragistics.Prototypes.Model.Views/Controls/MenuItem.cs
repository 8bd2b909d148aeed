using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Color = System.Windows.Media.Color;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class MenuItem : Text
	{
		public static readonly DataType DataTypeInstance;

		public static readonly DataProperty TextProperty;
		public static readonly DataProperty ItemsProperty;
		public static readonly DataProperty BackgroundProperty;

		static MenuItem()
		{
			DataTypeInstance = new DataType(
				"Infragistics.Prototypes.Model.Views.Controls", "MenuItem", DataTypeKind.Class, typeof(MenuItem), typeof(Text)
				, null
				, t => { return new MenuItem(); }
				, LoadTypeMembers
				, null
			);

			TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty);
			ItemsProperty = DataProperty.Create(DataTypeInstance, "Items", typeof(DataCollection<MenuItem>), null);
			BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", ColorDataType.Instance, default(Color));
			#region Metadata Initialization

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			#region Generated Type Metadata

			// Block for designer metadata call:2
			{
				var metadata = new DesignMetadata();
				metadata.DisplayInToolbox = false;
				metadata.ResizeDirection = ResizeDirections.None;
				metadata.IsMovable = false;
				metadata.IsSelectable = false;
				metadata.IsCollapsable = false;
				metadata.TextProperty = TextProperty;
				DataObjectImpl.AddMetadata(DataTypeInstance, (DataObject)metadata);
			}
			#endregion
			#endregion
		}

		public MenuItem()
		{
			this.Initialize();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(TextProperty);
			collection.Add(ItemsProperty);
			collection.Add(BackgroundProperty);
		}

		/// <summary>
		/// Returns the <see cref="DataType"/>.
		/// </summary>
		public override DataType GetDataType()
		{
			return MenuItem.DataTypeInstance;
		}

		/// <summary>
		/// Asks the object to write its property values.
		/// </summary>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(MenuItem.TextProperty, _text);
			writer.WriteCollection(MenuItem.ItemsProperty, _items);
			writer.WriteObject(MenuItem.BackgroundProperty, _background);

			base.WriteValues(writer);

		}

		/// <summary>
		/// Returns the value of a property.
		/// </summary>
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
					if (prop == ItemsProperty) 
					{
						return this.Items;
					}
					break;
				case 10:
					if (prop == BackgroundProperty) 
					{
						return this.Background;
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
				case 4:
					if (prop == TextProperty) 
					{
						this.Text = (string)value;
						return;
					}
					break;
				case 5:
					if (prop == ItemsProperty) 
					{
						DataObjectImpl.ThrowCannotSetCollectionProperty("Items");
					}
					break;
				case 10:
					if (prop == BackgroundProperty) 
					{
						this.Background = (Color)value;
						return;
					}
					break;
			}
			base.SetValue(prop, value);
		}
	}

	partial class MenuItem
	{
		private void Initialize()
		{
			Text = string.Empty;
		}
	}

	partial class MenuItem
	{
		private string _text;

		/// <summary>
		/// Gets or sets the value for the <see cref="DataProperty"/> named <see cref="TextProperty"/>.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Text");
					DataObjectImpl.SetValue(this, TextProperty, value, null, ref _text);
				}
			}
		}	
	}

	partial class MenuItem
	{
		private DataCollection<MenuItem> _items;

		/// <summary>
		/// Gets the value for the <see cref="DataProperty"/> named <see cref="ItemsProperty"/>.
		/// </summary>
		public DataCollection<MenuItem> Items
		{
			get 
			{ 
				if (_items == null) { _items = new DataCollection<MenuItem>(this, ItemsProperty); DataObjectImpl.NotifyCollectionCreated(this, ItemsProperty, _items); } 
				return _items; 
			}
		}	
	}

	partial class MenuItem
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
}
