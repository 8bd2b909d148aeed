using System;
using System.CodeDom.Compiler;
using System.Linq;
using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;

namespace   Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class ItemsControl<TItem, TItemEventArgs> : Control, IItemsControl, IContainer
        where TItem : ItemBase
        where TItemEventArgs : EventArgs
    {
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty ItemsProperty;
        public static readonly DataProperty DragProperty;
        public static readonly DataEvent ItemSelectedEvent;
        public static readonly DataAction SelectItemAction;

        private DataCollection<TItem> _items;
        private Drag _drag;

        static ItemsControl()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls",
                "ItemsControl",
                DataTypeKind.Normal,
                typeof(ItemsControl<TItem, TItemEventArgs>),
                typeof(Control),
                new[] { typeof(TItem), typeof(TItemEventArgs) },
                DataObjectImpl.ThrowCreateInstanceNotSupported,
                LoadTypeMembers,
                null);

            ItemsProperty = DataProperty.Create(DataTypeInstance, "Items", typeof(DataCollection<TItem>), null, DataPropertyFlags.None);
            DragProperty = DataProperty.Create(DataTypeInstance, "Drag", typeof(Drag), null, DataPropertyFlags.None);
            ItemSelectedEvent = DataEvent.Create<TItemEventArgs>(DataTypeInstance, "ItemSelected");
            SelectItemAction = new DataAction(
                DataTypeInstance,
                "SelectItem",
                new[] { typeof(TItem) },
                (t, args) => ((ItemsControl<TItem, TItemEventArgs>)t).PerformSelectItem((TItem)args[0]));

            DataTypeInstance.SetMetadataCapacity(1);

            var serializationMetadata = new SerializationMetadata();
            serializationMetadata.Content = ItemsProperty;

            DataTypeInstance.AddMetadata(serializationMetadata);
        }

        public ItemsControl()
        {
            this.OnInitialized();
        }

        protected abstract TItemEventArgs CreateItemEventArgs(TItem item);
        
        public TItem SelectedItem
        {
            get
            {
                return this.Items.FirstOrDefault(it => it.IsSelected);
            }
        }

        public DataCollection<TItem> Items
        {
            get
            {
                if (this._items == null)
                {
                    this._items = new DataCollection<TItem>(this, ItemsProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, ItemsProperty, this._items);
                }

                return this._items;
            }
        }

        public Drag Drag
        {
            get
            {
                return this._drag;
            }
            set
            {
                if (this._drag != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, DragProperty, value, null, ref this._drag);
                }
            }
        }

        public event EventHandler<TItemEventArgs> ItemSelected
        {
            add
            {
                DataObjectImpl.Subscribe(this, ItemSelectedEvent, value);
            }
            remove
            {
                DataObjectImpl.Unsubscribe(this, value);
            }
        }

        public void SelectItem(TItem item)
        {
            DataObjectImpl.Invoke<TItem>(this, SelectItemAction, this.PerformSelectItem, item);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteCollection(ItemsProperty, this._items);
            writer.WriteDataObject(DragProperty, this._drag);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == DragProperty)
                    {
                        return this.Drag;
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
                    if (prop == DragProperty)
                    {
                        this.Drag = (Drag)value;
                        return;
                    }
                    break;
                case 5:
                    if (prop == ItemsProperty)
                    {
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Items");
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(ItemsProperty);
            collection.Add(DragProperty);
            collection.Add(SelectItemAction);
            collection.Add(ItemSelectedEvent);
        }

        #region Define IContainer Members
        Control IContainer.Owner { get { return this; } }
        double IContainer.OffsetX { get { return 0; } }
        double IContainer.OffsetY { get { return 0; } }
        bool IContainer.ClipsChildren { get { return true; } }
        Control IContainer.ControlAt(int index) { return this.Items[index]; }
        Control IContainer.Control { get { return this; } }

        int IContainer.Count { get { return this.Items.Count; } }

        IDataCollection IContainer.Children { get { return this.Items; } }

        void IContainer.Insert(int index, Control control)
        {
            this.Items.Insert(index, this.CreateChildWrapper(control));
        }

        void IContainer.RemoveAt(int index)
        {
            this.Items.RemoveAt(index);
        }

        int IContainer.IndexOf(Control control)
        {
            var item = this.GetChildItem(control);
            return item == null ? -1 : this.Items.IndexOf(item);
        }

        bool IContainer.Remove(Control control)
        {
            var item = this.GetChildItem(control);
            return item != null && this.Items.TryRemove(item);
        }
        #endregion Define IContainer Members

        /// <summary>
        /// Determines whether this control may contain as child a specific control
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        public virtual bool AcceptsChild(DataObject child)
        {
            return child is TItem;
        }

        public void UpdateDependenciesForSelected()
        {
            this.UpdateDependencies("SelectedItem");
        }

        protected virtual TItem CreateChildWrapper(Control child)
        {
            return child as TItem;
        }

        protected virtual TItem GetChildItem(Control child)
        {
            return child as TItem;
        }

        protected virtual TItem CreateCopy(TItem child)
        {
            return child.Clone();
        }

        protected virtual void OnItemAdded(TItem item)
        {
            this.UpdateDependenciesForSelected();
        }

        protected virtual void OnItemRemoved(TItem item)
        {
            this.UpdateDependenciesForSelected();
        }

        protected void SubscribeItemCollectionChanged(IDataCollection items)
        {
            items.CollectionChanged += this.OnItemsCollectionChanged;
        }

        protected void UnsubscribeItemCollectionChanged(IDataCollection items)
        {
            items.CollectionChanged -= this.OnItemsCollectionChanged;
        }
        
        protected virtual void OnSelectingItem(TItem item)
        {
        }

        private void OnInitialized()
        {
            this.SubscribeItemCollectionChanged(this.Items);
        }

        private void PerformSelectItem(TItem item)
        {
            if (item == null || item.IsSelected)
            {
                return;
            }

            this.OnSelectingItem(item);

            item.IsSelected = true;

            for (var i = 0; i < this.Items.Count; i++)
            {
                var it = this.Items[i];
                if (it != item)
                {
                    it.IsSelected = false;
                }
            }

            this.UpdateDependencies("SelectedItem");
            this.Raise(ItemSelectedEvent, this.CreateItemEventArgs(item));
        }

        private void OnItemsCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            foreach (var oldItem in e.OldItems)
            {
                var item = oldItem as TItem;
                if (item != null)
                {
                    this.OnItemRemoved(item);
                }
            }

            foreach (var newItem in e.NewItems)
            {
                var item = newItem as TItem;
                if (item != null)
                {
                    this.OnItemAdded(item);

                    if (item.IsSelected)
                    {
                        // Items added with IsSelected property initially set to true will not be captured by the property changed handlers
                        // That is why this code is here, not in OnItemAdded
                        item.IsSelected = false;
                        this.SelectItem(item);
                        return;
                    }
                }
            }
        }
    }
}
