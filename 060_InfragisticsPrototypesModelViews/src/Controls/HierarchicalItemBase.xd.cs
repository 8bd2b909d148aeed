using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>Represents a generic notion of a clickable item in a hierarchy of items.</summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class HierarchicalItemBase<TChildItem> : ItemBase, IHierarchicalItem, IItemsControl, IContainer, IItem where TChildItem : ItemBase
    {
        /// <summary>Returns the singleton instance of the <see cref="DataType"/> for HierarchicalItemBase`1.</summary>
        public static readonly DataType DataTypeInstance;

        /// <summary>Returns the singleton instance of the <see cref="DataProperty"/> for Children</summary>
        public static readonly DataProperty ChildrenProperty;

        private DataCollection<TChildItem> _children;

        Control IContainer.Owner
        {
            get { return this; }
        }

        Control IContainer.Control
        {
            get { return this; }
        }

        IDataCollection IContainer.Children
        {
            get { return this.Children; }
        }

        int IContainer.Count
        {
            get { return this.Children.Count; }
        }

        double IContainer.OffsetX
        {
            get { return 0; }
        }

        double IContainer.OffsetY
        {
            get { return 0; }
        }

        bool IContainer.ClipsChildren
        {
            get { return true; }
        }

        /// <summary>Remove the specified control.</summary>
        public bool Remove(Control control)
        {
            TChildItem child = control as TChildItem;
            return child != null && this.Children.TryRemove(child);
        }

        /// <summary>Inserts the specified control at the specified index if it is a child item.</summary>
        /// <param name="index">The index at which the child item is inserted.</param>
        /// <param name="control">The control to insert.</param>
        public void Insert(int index, Control control)
        {
            TChildItem child = control as TChildItem;
            if (child != null)
                this.Children.Insert(index, child);
        }

        /// <summary>The child at the specified index.</summary>
        /// <param name="index">The index of the child item to obtains.</param>
        /// <returns>The child item at the specififed index.</returns>
        Control IContainer.ControlAt(int index)
        {
            return this.Children[index];
        }

        /// <summary>Removes the child item at the specified index.</summary>
        /// <param name="index">The index of the child item to remove.</param>
        void IContainer.RemoveAt(int index)
        {
            this.Children.RemoveAt(index);
        }

        /// <summary>Returns the index of the specified child item in this item's <see cref="IItemsControl.Children"/>.</summary>
        /// <param name="control">The child item whose index will be returned.</param>
        /// <returns>The zero-based index of the item in the collection or -1 if the child item is not in the collection.</returns>
        int IContainer.IndexOf(Control control)
        {
            TChildItem child = control as TChildItem;
            if (child != null)
                return this.Children.IndexOf(child);
            return -1;
        }

        /// <summary>Indicates whether the specified data object child can be added to the hierarchy.</summary>
        public bool AcceptsChild(DataObject child)
        {
            return child is TChildItem;
        }

        /// <summary>Called to re-evaluate state after UI update.</summary>
        public void UpdateDependenciesForSelected()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="HierarchicalItemBase{TChildItem}"/> class.</summary>
        public HierarchicalItemBase()
        {
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(ChildrenProperty);
        }

        /// <summary>Returns the <see cref="DataType"/> for this object.</summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>Writes property value to the serialization engine.</summary>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteCollection(ChildrenProperty, this.Children);
            base.WriteValues(writer);
        }

        /// <summary>Gets the value of the specified property.</summary>
        /// <param name="prop">The property whose value will be retrieved.</param>
        /// <param name="createDefaultInstance">True if the value should be created if not yet set.</param>
        /// <returns>The value.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if (prop == ChildrenProperty) return this.Children;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>Sets the value of the specified property.</summary>
        /// <param name="prop">The property whose value will be set.</param>
        /// <param name="value">The value to set.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if (prop == ChildrenProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("Children");
                    break;
            }

            base.SetValue(prop, value);
        }

        /// <summary>Returns the items contained by this object.</summary>
        public DataCollection<TChildItem> Children
        {
            get
            {
                if (_children == null)
                    _children = new DataCollection<TChildItem>(this, ChildrenProperty);
                return _children;
            }
        }

        static HierarchicalItemBase()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "HierarchicalItemBase", DataTypeKind.Class, typeof(HierarchicalItemBase<TChildItem>), typeof(ItemBase), new Type[] { typeof(TChildItem) }, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);
            ChildrenProperty = DataProperty.Create(DataTypeInstance, "Children", typeof(DataCollection<TChildItem>), null, DataPropertyFlags.None);
        }
    }
}
