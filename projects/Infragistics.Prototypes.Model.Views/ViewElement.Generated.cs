#pragma warning disable 109
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public partial class ViewElement : DataObject, ICustomCloneable {

		/// <summary>
		/// Gets the declared type, which provides a means to introspect on the data type
		/// at runtime.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views", "ViewElement", 
			DataTypeKind.CompositeType, 
			typeof(ViewElement), 
			typeof(DataObject), 
			null,
			 
			(t) => 
				{ 
					// Factory used to create instances by type; it runs the public constructor, so
					// each new element gets a fresh generated Id.
					return new ViewElement();
				}, 

			LoadTypeMembers,
			null);

		 private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		 {
			// Capacity matches the five members added below; add a member here and raise the count
			// with it.
			collection.Capacity = 5;
			collection.Add(IdProperty);
			collection.Add(NameProperty);
			collection.Add(DeletedProperty);
			collection.Add(ParentElementProperty);
			collection.Add(ParentPropertyProperty);
		 }
		/// <summary>
		/// Gets the declared type of this <see cref="DataObject"/>, which provides a means to introspect on the data type
		/// at runtime.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		private string _id;
		private string _name;
		private bool _deleted;
		private ViewElement _parentElement;
		private DataProperty _parentProperty;

		/// <summary>
		/// Gets the definition of the DataProperty for the DataType.
		/// </summary>
		public static readonly DataProperty IdProperty = DataProperty.Create(DataTypeInstance, "Id", typeof(string), string.Empty, DataPropertyFlags.None);

		/// <summary>
		/// Gets or sets the value of the data property.
		/// </summary>
		public string Id
		{
			get
			{
				return this._id;
			}
			set
			{
				if (this._id != value)
				{

		 			// Validation runs before the store, so a rejected value leaves the field
		 			// unchanged.
		 			DataObjectImpl.ValidateStringValue(value,"Id");
					DataObjectImpl.SetValue<String>(this, IdProperty, value, null, ref this._id);
				}
			}	
		}

		/// <summary>
		/// Gets the definition of the DataProperty for the DataType.
		/// </summary>
		public static readonly DataProperty NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), string.Empty, DataPropertyFlags.None);

		/// <summary>
		/// Gets or sets the value of the data property.
		/// </summary>
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				if (this._name != value)
				{

		 			DataObjectImpl.ValidateStringValue(value,"Name");
					DataObjectImpl.SetValue<String>(this, NameProperty, value, null, ref this._name);
				}
			}	
		}

		/// <summary>
		/// Gets the definition of the DataProperty for the DataType.
		/// </summary>
		public static readonly DataProperty DeletedProperty = DataProperty.Create(DataTypeInstance, "Deleted", typeof(bool), false, DataPropertyFlags.None);

		/// <summary>
		/// Gets or sets the value of the data property.
		/// </summary>
		public bool Deleted
		{
			get
			{
				return this._deleted;
			}
			set
			{
				if (this._deleted != value)
				{
					DataObjectImpl.SetValue<Boolean>(this, DeletedProperty, value, null, ref this._deleted);
				}
			}	
		}

		/// <summary>
		/// Gets the definition of the DataProperty for the DataType.
		/// </summary>
		public static readonly DataProperty ParentElementProperty = DataProperty.Create(DataTypeInstance, "ParentElement", typeof(ViewElement), default(ViewElement), DataPropertyFlags.ReadOnly | DataPropertyFlags.Parent | DataPropertyFlags.Parent);

		/// <summary>
		/// Gets the value of the data property.
		/// </summary>
		public ViewElement ParentElement
		{
			get
			{
				return this._parentElement;
			}
		}

		/// <summary>
		/// Gets the definition of the DataProperty for the DataType.
		/// </summary>
		public static readonly DataProperty ParentPropertyProperty = DataProperty.Create(DataTypeInstance, "ParentProperty", typeof(DataProperty), default(DataProperty), DataPropertyFlags.ReadOnly | DataPropertyFlags.ParentProperty);

		/// <summary>
		/// Gets the value of the data property.
		/// </summary>
		public DataProperty ParentProperty
		{
			get
			{
				return this._parentProperty;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewElement"/> class.
		/// </summary>
		public ViewElement()
		{
			this.Initialize();
			this.OnInitialized();
		}

		/// <summary>
		/// Gets a value from the DataObject.
		/// </summary>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			// Dispatch first on name length, then on reference identity: "Id" is 2, "Name" 4,
			// "Deleted" 7, "ParentElement" 13, "ParentProperty" 14. A renamed property must move
			// to the case matching its new length, or it falls through to the base.
			switch (prop.Name.Length)
			{
				case 2:
				{
					if (object.ReferenceEquals(prop, IdProperty))
					{
						return this.Id;
					}
					break;
				}
				case 4:
				{
					if (object.ReferenceEquals(prop, NameProperty))
					{
						return this.Name;
					}
					break;
				}
				case 7:
				{
					if (object.ReferenceEquals(prop, DeletedProperty))
					{
						return this.Deleted;
					}
					break;
				}
				case 13:
				{
					if (object.ReferenceEquals(prop, ParentElementProperty))
					{
						return this.ParentElement;
					}
					break;
				}
				case 14:
				{
					if (object.ReferenceEquals(prop, ParentPropertyProperty))
					{
						return this.ParentProperty;
					}
					break;
				}
			}

			// Properties this type does not declare, including those of derived types, are
			// resolved by the base.
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets a value in the DataObject.
		/// </summary>
		protected override void SetValue(DataProperty prop, object value )
		{
			switch (prop.Name.Length)
			{
				case 2:
				{
					if (object.ReferenceEquals(prop, IdProperty))
					{
						this.Id = (string)value;
						return;
					}
					break;
				}
				case 4:
				{
					if (object.ReferenceEquals(prop, NameProperty))
					{
						this.Name = (string)value;
						return;
					}
					break;
				}
				case 7:
				{
					if (object.ReferenceEquals(prop, DeletedProperty))
					{
						this.Deleted = (bool)value;
						return;
					}
					break;
				}
				case 13:
				{
					if (object.ReferenceEquals(prop, ParentElementProperty))
					{
						// The parent links are set only through SetParent and UnsetParent;
						// assigning them through the generic setter throws.
						DataObjectImpl.ThrowCannotSetParentProperty("ParentElement");
					}
					break;
				}
				case 14:
				{
					if (object.ReferenceEquals(prop, ParentPropertyProperty))
					{
						DataObjectImpl.ThrowCannotSetParentPropertyProperty("ParentProperty");
					}
					break;
				}
			}
			

			// Reached only for properties not declared here; the thrown cases above do not return
			// normally.
			base.SetValue(prop, value);
		}

		/// <summary>
		/// Occurs when the DataObject is being assigned a parent.
		/// </summary>
		/// <param name="parent">The parent value.</param>
		/// <param name="property">The property on the parent that references the DataObject.</param>
		protected override void SetParent(DataObject parent, DataProperty property)
		{
			ViewElement newViewElement = parent as ViewElement;
			if (newViewElement!=null)
			{
				// An element may have only one ViewElement parent; it must be unset before it can
				// be attached elsewhere.
				if (this._parentElement == null)
				{
					// Always true inside this branch, since the current parent is null and the new
					// one is not.
					if (this._parentElement != newViewElement)
					{
						DataObjectImpl.SetValue<ViewElement>(this, ParentElementProperty, newViewElement, null, ref this._parentElement);
					}
					if (this._parentProperty != property)
					{
						DataObjectImpl.SetValue<DataProperty>(this, ParentPropertyProperty, property, null, ref this._parentProperty);
					}
				}
				else
				{
						// Attaching an element that already has a parent throws instead of
						// silently re-parenting it.
						DataObjectImpl.ThrowObjectAlreadyHasAParent("ParentElement");
				}
			}
			// Records LastParent even when the parent is not a ViewElement, in which case
			// LastParent becomes null.
			OnSetParent(parent, property);
			base.SetParent( parent, property );
		}

		/// <summary>
		/// Occurs when the DataObject is being removed as the current parent.
		/// </summary>
		/// <remarks>
		/// This method is called <b>prior</b> to the parent
		/// being notified that we are removing the object.
		/// </remarks>
		/// <param name="parent">The current parent.</param>
		protected override void UnsetParent(DataObject parent)
		{
			// Only the current parent may detach the element; any other object leaves both links
			// in place.
			if (parent == this._parentElement)
			{
				ViewElement tmp = this._parentElement;
				if ( tmp != null )
				{
					DataObjectImpl.SetValue<ViewElement>(this, ParentElementProperty, null, null, ref this._parentElement);
				}
				// The parent property is cleared together with the parent, so the two links are
				// either both set or both null.
				DataProperty tmp1 = this._parentProperty;
				if ( tmp1 != null )
				{
					DataObjectImpl.SetValue<DataProperty>(this, ParentPropertyProperty, null, null, ref this._parentProperty);
				}
			}
			base.UnsetParent(parent);
		}

		/// <summary>
		/// Starts both strings empty rather than null; the constructor then replaces the empty Id
		/// with a new one.
		/// </summary>
		private void Initialize()
		{
			this.Id = string.Empty;
			this.Name = string.Empty;
		}

		/// <summary>
		/// Writes the values of the properties of this object to the supplied IDataPropertyWriter
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(IdProperty, this._id);
			writer.WriteString(NameProperty, this._name);
			writer.WriteBool(DeletedProperty, this._deleted);
			writer.WriteDataObject(ParentElementProperty, this._parentElement);
			writer.WriteDataObject(ParentPropertyProperty, this._parentProperty);
			base.WriteValues(writer);
		}
	}
}
