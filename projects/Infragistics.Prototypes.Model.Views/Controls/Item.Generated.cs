#pragma warning disable 1591 // warning CS1591: Missing XML comment for publicly visible type or member 'Type_or_Member'

namespace Infragistics.Prototypes.Model.Views.Controls
{
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;

	/// <summary>
	/// Designates an item of a tab strip.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Item : Infragistics.Prototypes.Model.Views.Controls.ItemBase
	{
		#region Static DataObject type accessor

		/// <summary>
		/// The <see cref="DataType"/> metadata instance for the data object type.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		#endregion // Static DataObject type accessor

		#region Constructors

		#region static constructor
		/// <summary>
		/// Initializes static data for the <see cref="Item"/> class.
		/// </summary>
		static Item()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Item", DataTypeKind.Class, typeof(Item), typeof(Infragistics.Prototypes.Model.Views.Controls.ItemBase), null,
				(t) => new Item(), LoadTypeMembers);
			
			TextProperty = DataProperty.Create(DataTypeInstance,
				"Text", typeof(string), string.Empty);
			
			DataObjectImpl.SetMetadataCapacity(Item.DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Design.DesignMetadata typeDesignMD = new Infragistics.Prototypes.Model.Design.DesignMetadata() 
				{ IsSelectable = false
				  , IsCollapsable = false
				  , ControlName = SR.ItemControlName
				  , IsSubSelectable = true};
			
			typeDesignMD.TextProperty = TextProperty;
			DataObjectImpl.AddMetadata(Item.DataTypeInstance, typeDesignMD);
		
		}
		#endregion // static constructor
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Item"/> class.
		/// </summary>
		public Item()
		{
			this.Initialize();
		}
		#endregion // constructors

		#endregion // Constructors

		#region Data Properties

		#region Text

		/// <summary>
		/// The <see cref="DataProperty"/> metadata instance for the Text property.
		/// </summary>
		public static readonly DataProperty TextProperty;

		// private backing field for the Text property
		private string _text;
		#endregion // Text

		#endregion // Data Properties

		#region Methods
		protected override Control UnwrapChild()
		{
			return new Label { Text = this.Text };
		}

		#region GetDataType
		/// <summary>
		/// Gets the <see cref="DataType"/> metadata instance for this data object.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion // GetDataType
		#region LoadTypeMembers
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			
			collection.Capacity = 1;
			collection.Add(TextProperty);
		}
		#endregion // LoadTypeMembers
		#region WriteValues
		/// <summary>
		/// Manually write serialized values for properties of the data object.
		/// </summary>
		/// <param name="writer">An <see cref="IDataPropertyWriter"/> to write property values to.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			
			writer.WriteString(TextProperty, this._text);

			base.WriteValues(writer);
		}
		#endregion // WriteValues
		#region GetValue
		/// <summary>
		/// Called by public member Get methods to retrieve the value of a property by its metadata.
		/// </summary>
		/// <param name="prop">A <see cref="DataProperty"/> whose value is being retrieved.</param>
		/// <param name="createDefaultInstance">If true and the type of the property value is an <see cref="Infragistics.Models.Data.DataObject"/>, a default instance of the object will be created and assigned as the property value.</param>
		/// <returns>The <see cref="PropertyValue"/> that was retrieved.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (((DataMember)prop).Name.Length)
			{
				case 4:
				{
					if (prop == Item.TextProperty) return this.Text;
					break;
				}
			}

			return base.GetValue(prop, createDefaultInstance);
		}
		#endregion // GetValue
		#region SetValue
		/// <summary>
		/// Called by public member Set methods to set the value of a property by its metadata.
		/// </summary>
		/// <param name="prop">A <see cref="DataProperty"/> whose value is being set.</param>
		/// <param name="value">An object containing the value to set.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (((DataMember)prop).Name.Length)
			{
				case 4:
				{
					if (prop == Item.TextProperty)
					{
						this.Text = (string)value; return;
					}
					break;
				}
			}

			base.SetValue(prop, value);
		}
		#endregion // SetValue
		#region Initialize
		private void Initialize()
		{
			
			this.Text = string.Empty;
		}

		#region Text

		/// <summary>
		/// Gets or sets the <see cref="_text"/>.
		/// </summary>
		public string Text
		{
			get
			{
				return this._text;
			}
			set
			{
				if (this._text != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Text");
					
					DataObjectImpl.SetValue<string>(
						this, TextProperty, value,
						null, ref this._text);
				}
			}
		}
		#endregion // Text
		#endregion // Initialize

		#endregion // Methods

	}
}
