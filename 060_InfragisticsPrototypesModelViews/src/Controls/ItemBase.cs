using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents a control that can be used as an item in an <see cref="IItemsControl"/>.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public abstract class ItemBase : Control, IItem
	{
		
		/// <summary>
		/// Identifies the <see cref="DataType"/> instance defined by the <see cref="ItemBase"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance =
			new DataType(
				containingNamespace: "Infragistics.Prototypes.Model.Views.Controls",
				name: "ItemBase",
				kind: DataTypeKind.Class,
				nativeType: typeof(ItemBase),
				baseType: typeof(Control),
				directBaseTypes: null,
				createInstance: DataObjectImpl.ThrowCreateInstanceNotSupported,
				loadMembers: LoadTypeMembers,
				writeType: null);
	
	
		/// <summary>
		/// Defines the <see cref="DataProperty"/> that tracks whether an item is selected within an item container.
		/// </summary>
		public static readonly DataProperty IsSelectedProperty = DataProperty.Create(
				DataTypeInstance,
				"IsSelected",
				typeof(bool),
				false);
	
		private bool _isSelected;
		
		/// <summary>
		/// Explicit implementation: callers reach these members only through IItem.
		/// </summary>
		Control IItem.Control
			{
			get { return this; }
			}
		
		IContainer IItem.ParentContainer
			{
			get { return this.ParentContainer; }
			}
		
		Control IItem.UnwrapChild()
			{
			return this.UnwrapChild();	
			}
		
		/// <summary>
		/// Gets the unwrapped child of this item wrapper.
		/// </summary>
		protected virtual Control UnwrapChild()
			{
			// Null means the item wraps no child. Wrapper subclasses override this.
			return null;	
			}
		
		private void OnInitialized()
			{
			// The item subscribes to its own event, so the handler lives exactly as long as the
			// item.
			this.PropertyChanged += ItemBasePropertyChanged;
			}
			
		private void ItemBasePropertyChanged(object sender, DataPropertyChangedEventArgs e)
			{
			// Selection changes and re-parenting both change which item the container treats as
			// selected. Every other property change is ignored.
			if ((object)e.Property != (object)IsSelectedProperty && (object)e.Property != (object)ViewElement.ParentElementProperty)
				return;

			// An item outside an IItemsControl has no container selection state to refresh.
			var parentCollection = this.ParentContainer as IItemsControl;
			if (parentCollection == null)
				return;

			parentCollection.UpdateDependenciesForSelected();
			}
		
		static ItemBase()
		{

// Cache the metadata capacity of each member that has design metadata
// to avoid resizing the underlying array when the metadata is added.
DataObjectImpl.SetMetadataCapacity(IsSelectedProperty, 1);
    var metadata = new PropertyDesignMetadata();
metadata.Description = SR.SelectionChanged;
			// For timeline display only; the property itself is unaffected.
			metadata.ShowOnlyDescriptionInTimeline = true;
			DataObjectImpl.AddMetadata(IsSelectedProperty, metadata);

}

		/// <summary> 
		/// Initializes a new instance of the <see cref="ItemBase"/> class.
		/// </summary>
		public ItemBase()
			{
			// Only hooks the change handler. IsSelected keeps the field default false, which
			// matches the DataProperty default.
			this.OnInitialized();
			}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
			{
			collection.Capacity = 1;
		collection.Add(IsSelectedProperty);
			}

		/// <inheritdoc />
		public override DataType GetDataType()
			{
			return DataTypeInstance;
			}

		/// <inheritdoc />
		/// <param name="writer">The writer to which values are written.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
			{
    writer.WriteBool(IsSelectedProperty, this._isSelected);

				base.WriteValues(writer);
			}

		/// <inheritdoc />
		/// <param name="prop">The <see cref="DataProperty"/> corresponding to the property for which to return a value.</param>
		/// <param name="createDefaultInstance">If true, a default instance will created if the property holds a value type. If false, returns null.</param>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
			{
			int length = prop.Name.Length;

			// "IsSelected" is 10 characters. The length filter must change with the name.
			if (length == 10 && (object)prop == (object)IsSelectedProperty)
				{
				return this.IsSelected;
				}
			

			return base.GetValue(prop, createDefaultInstance);
			}
			
		/// <inheritdoc />
		/// <param name="prop">The <see cref="DataProperty"/> instance corresponding to the property for which to assign a value.</param>
		/// <param name="value">The value to be assigned to the property.</param>
		protected override void SetValue(DataProperty prop, object value)
			{
			int length = prop.Name.Length;
			if (length == 10 && (object)prop == (object)IsSelectedProperty)
				{
				this.IsSelected = (bool)value;
				return;
				}
			


			base.SetValue(prop, value);
			}
			
		/// <summary>
		/// Gets or sets a value indicating whether this item is selected in its parent container.
		/// </summary>
		public bool IsSelected
			{
			get 
				{
				return this._isSelected;
				}			
				set
				{
				if (this._isSelected != value)
					{
					DataObjectImpl.SetValue(this, IsSelectedProperty, value, null, ref this._isSelected);
					}
				}
			}
		}
}
