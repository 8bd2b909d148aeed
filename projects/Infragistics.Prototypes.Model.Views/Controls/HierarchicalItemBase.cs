using System;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Base class for items that contain child items.
    /// </summary>
    /// <typeparam name="TChildItem">The type for the items in this collection.</typeparam>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class HierarchicalItemBase<TChildItem> : ItemBase, IHierarchicalItem, IItemsControl, IContainer where TChildItem : ItemBase
    {
        #region Data Members
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

        /// <summary>
        /// The property reference for the <see cref="HierarchicalItemBase{TChildItem}.Children"/> property.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataProperty ChildrenProperty;
        #endregion
        private Infragistics.Models.Data.DataCollection<TChildItem> _children;
        #region Implementation of IContainer
        Control IContainer.Owner { get { return this; } }
        double IContainer.OffsetX { get { return 0; } }
        double IContainer.OffsetY { get { return 0; } }
        bool IContainer.ClipsChildren { get { return true; } }
        Control IContainer.ControlAt(int index) { return this.Children[index]; }
        Control IContainer.Control
        {
            get
            {
                return this;
            }
        }

        Infragistics.Models.Data.IDataCollection IContainer.Children
        {
            get
            {
                return this.Children;
            }
        }

        Infragistics.Models.Data.IDataCollection IHierarchicalItem.Children
        {
            get
            {
                return this.Children;
            }
        }

        int IContainer.Count
        {
            get
            {
                return this.Children.Count;
            }
        }

        /// <summary>
        /// Removes the control from the IContainer.
        /// </summary>
        public bool Remove(Control control)
        {
            TChildItem c = control as TChildItem;
            if (c != null && this.Children.TryRemove(c))
                return true;

            return false;
        }

        /// <summary>
        /// Adds the control to the IContainer.
        /// </summary>
        public void Insert(int index, Control control)
        {
            TChildItem c = control as TChildItem;
            if (c != null)
            {
                this.Children.Insert(index, c);
            }
        }

        void IContainer.RemoveAt(int index)
        {
            this.Children.RemoveAt(index);
        }

        int IContainer.IndexOf(Control control)
        {
            TChildItem c = control as TChildItem;
            if (c != null)
                return this.Children.IndexOf(c);

            return -1;
        }

        public bool AcceptsChild(Infragistics.Models.Data.DataObject child)
        {
            return (child is TChildItem);
        }
        #endregion // Implementation of IContainer

        #region IHierarchicalItem <TGENERATED>
        #region <ADDITIONALMEMBERS>
        public void UpdateDependenciesForSelected()
        {
        }
		#endregion <ADDITIONALMEMBERS>
        #endregion // IHierarchicalItem </TGENERATED>
        #region Static Constructor
		/// <summary>
        /// Static initializer for type-wide members.
        /// </summary>
		static HierarchicalItemBase()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "HierarchicalItemBase", Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(HierarchicalItemBase<TChildItem>), typeof(ItemBase), new System.Type[] {typeof(TChildItem)}, Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers);
            ChildrenProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Children", typeof(Infragistics.Models.Data.DataCollection<TChildItem>), null);
        }
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public HierarchicalItemBase()
        {
        }

        #region Static Methods

        /// <summary>
        /// This method is used to specify the data members that belong to this type.
        /// </summary>
        /// <remarks>
        /// This method is given to be the <see cref="Action{T}"/> used to populate the list binding collection for the 'object' prototype type lazily when needed.
        /// </remarks>
        private static void LoadTypeMembers( Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ChildrenProperty);
        }

        #endregion // Static Methods

        #region Implementation of DataObject
        /// <summary>
        /// Returns the interface object containing the metadata for this object.
        /// </summary>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
        /// <summary>
        /// Called by the base class in order to write the values for the data members on this object
        /// </summary>
        /// <param name="writer">The object providing implementation for writing the properties and collections</param>
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteCollection(ChildrenProperty, _children);
            base.WriteValues(writer);
        }
        /// <summary>
        /// Returns the value that is associated with the specified property for this instance.
        /// </summary>
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch(prop.Name.Length)
            {
                case 8:
                    if (prop == ChildrenProperty) return this.Children;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        /// <summary>
        /// Assigns the specified value to the property for this instance.
        /// </summary>
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch(prop.Name.Length)
            {
                case 8:
                    if (prop == ChildrenProperty)
                    {
                        Infragistics.Models.Data.DataObjectImpl.ThrowCannotSetCollectionProperty("Children");
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
		#endregion // Implementation of DataObject

        #region <PROPERTIES>
        /// <summary>
        /// Gets a collection of items to display as the children of the current item.
        /// </summary>
        public Infragistics.Models.Data.DataCollection<TChildItem> Children
        {
        [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (_children == null)
                {
                    _children = new Infragistics.Models.Data.DataCollection<TChildItem>(this , ChildrenProperty);
                    Infragistics.Models.Data.DataObjectImpl.NotifyCollectionCreated(this, ChildrenProperty, _children);
                }
                return _children;
            }
        }
        #endregion // PROPERTIES

    }

}
