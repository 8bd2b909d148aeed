namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Models.Data.UI;
	using Infragistics.Prototypes.Model.Design;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class Item : ItemBase
	{
		private string _text;

		/// <summary>
		/// Represents the metadata for the <see cref="Item"/> data type.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Item", DataTypeKind.Object, typeof(Item), typeof(ItemBase), null, t => new Item(), Item.LoadTypeMembers, null);

		/// <summary>
		/// Represents the metadata for the <see cref="Item.Text"/> data property.
		/// </summary>
		public static readonly DataProperty TextProperty = DataProperty.Create(Item.DataTypeInstance, "Text", typeof(string), string.Empty);

		static Item()
		{
			DataObjectImpl.SetMetadataCapacity(Item.DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Design.DesignMetadata designMetadataInst = new Infragistics.Prototypes.Model.Design.DesignMetadata();
			designMetadataInst.IsSelectable = false;
			designMetadataInst.IsCollapsable = false;
			designMetadataInst.ControlName = SR.ItemControlName;
			designMetadataInst.IsSubSelectable = true;
			designMetadataInst.TextProperty = Item.TextProperty;
			DataObjectImpl.AddMetadata(Item.DataTypeInstance, designMetadataInst);
		}

        /// <summary>
        /// Initializes a new <see cref="Item"/>.
        /// </summary>
		public Item()
		{
			this.Initialize();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(Item.TextProperty);
		}

		/// <summary>
		/// Gets the metadata instance corresponding to this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return Item.DataTypeInstance;
		}

		/// <summary>
		/// Writes out values of the current object's properties.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(Item.TextProperty, _text);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value of the property.
		/// </summary>
		/// <param name="prop">The property to get the value of.</param>
		/// <param name="createDefaultInstance">Specifies whether a default instance should be created for object-valued properties that doesn&apos;t have a value.</param>
		/// <returns>the new value</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			int _length = prop.Name.Length;
			if (_length == 4)
			{
				if (prop == Item.TextProperty)
				{
					return this.Text;
				}
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of the property.
		/// </summary>
		/// <param name="prop">The property to set the value of.</param>
		/// <param name="value">The new value.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			int _length = prop.Name.Length;
			if (_length == 4)
			{
				if (prop == Item.TextProperty)
				{
					this.Text = (string)value;
					return;
				}
			}
			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			this.Text = string.Empty;
		}

		/// <summary>
		/// Gets or sets the Text.
		/// </summary>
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
					DataObjectImpl.SetValue(
						this, Item.TextProperty, value, 
						null, ref _text);
				}
			}
		}
	}
}
