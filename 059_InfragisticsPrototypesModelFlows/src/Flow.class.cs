/*
 * Describes Flow to the data-model framework. The static constructor builds the type descriptor
 * and the Name and Items property descriptors, and the framework then reaches the instance through
 * LoadTypeMembers, GetValue, SetValue and WriteValues. Name lives in a field and is changed
 * through DataObjectImpl; Items is created on first read and cannot be replaced.
 */
namespace Infragistics.Prototypes.Model.Flows
{
	using System;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;

	public partial class Flow : DataObject
	{
		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty NameProperty;
		public static readonly DataProperty ItemsProperty;

		private string _name;
		private DataCollection<FlowItem> _items;

		static Flow()
		{
			// The lambda is the factory used to create new instances, and LoadTypeMembers supplies
			// the member list when it is asked for.
			DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Flows", "Flow", DataTypeKind.StandaloneReference, typeof(Flow), typeof(DataObject), null, t => { return new Flow(); }, LoadTypeMembers, null);

			NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), string.Empty, DataPropertyFlags.None);

			ItemsProperty = DataProperty.Create(DataTypeInstance, "Items", typeof(DataCollection<FlowItem>), null, DataPropertyFlags.None);

			// Tags the type with root metadata at version "2", the target of the last registered
			// migrator.
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var tmp1 = new Infragistics.Models.Data.Serialization.RootModelMetadata();
			tmp1.Version = "2";
			DataObjectImpl.AddMetadata(DataTypeInstance, tmp1);
		}

		// default ctor
		public Flow()
		{

			this.Initialize();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(NameProperty);
			collection.Add(ItemsProperty);

		}
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(NameProperty, this._name);
			writer.WriteCollection(ItemsProperty, this.Items);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			// Name length picks one candidate before the reference check: "Name" has 4 characters
			// and "Items" has 5. Any other property goes to the base.
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == NameProperty)
					{
						return this.Name;
					}
					break;
				case 5:
					if (prop == ItemsProperty)
					{
						return this.Items;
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
					if (prop == NameProperty)
					{
						this.Name = (string)value;
						return;
					}
					break;
				case 5:
					if (prop == ItemsProperty)
					{
						// Items can only be changed through its contents, so assigning it throws.
						DataObjectImpl.ThrowCannotSetCollectionProperty(@"Items");
					}
					break;
			}
			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			// _name starts null, so this assignment passes the inequality check and runs the full
			// setter.
			this.Name = string.Empty;
		}

		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				// An unchanged value skips validation and the framework set call.
				if (this._name != value)
				{
					DataObjectImpl.ValidateStringValue(value, @"Name");
					DataObjectImpl.SetValue<string>(this, NameProperty, value, null, ref this._name);
				}
			}
		}
		public DataCollection<FlowItem> Items
		{
			get
			{
				if (this._items == null)
				{
					// The collection is bound to this owner and ItemsProperty, and WriteValues
					// reads Items, so writing also creates it.
					this._items = new DataCollection<FlowItem>(this, ItemsProperty);
				}
				return this._items;
			}
		}
	}
}
