using System;
using System.Linq;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Resources;
using Infragistics.Prototypes.Model.Views.Interfaces;
using Infragistics.Prototypes.Model.Views.Styles;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Actions;
using Infragistics.Prototypes.Model.Views.Events;
using Infragistics.Prototypes.Model.Views.Properties;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Injection.Types;
using Infragistics.Models.Data.Injection.Composers;
using Infragistics.Models.Data.Injection.Pipelines;
using Infragistics.Models.Data.Injection.Projections;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Represents a generic items control.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
    public abstract class ItemsControl<TItem, TItemEventArgs> : Control, IItemsControl<TItem>, IItemsControl, IContainer
    where TItem : ItemBase
    where TItemEventArgs : System.EventArgs
    {

        #region Type Declarations

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataType"/> instance for the <see cref="ItemsControl"/> type.
        /// </summary>
        public new static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "ItemsControl", Infragistics.Models.Data.DataTypeKind.Custom, typeof( ItemsControl<TItem, TItemEventArgs> ), typeof( Infragistics.Prototypes.Model.Views.Control ), new System.Type[] { typeof( TItem ), typeof( TItemEventArgs ) }, Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataProperty`2"/> instance for the <see cref="Items" /> property of the <see cref="ItemsControl`2"/> type.
        /// </summary>
        /// <seealso cref="Items" />
        public static readonly Infragistics.Models.Data.DataProperty ItemsProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Items", typeof( Infragistics.Models.Data.DataCollection<TItem> ), null, Infragistics.Models.Data.DataPropertyFlags.None);

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataEvent`1"/> instance for the <see cref="ItemSelectedEvent" /> event of the <see cref="ItemsControl`2"/> type.
        /// </summary>
        public static readonly Infragistics.Models.Data.DataEvent ItemSelectedEvent = Infragistics.Models.Data.DataEvent.Create<TItemEventArgs>(DataTypeInstance, "ItemSelected");
        /// <summary>
        /// Enumerates the instance actions on the <see cref="ItemsControl"/> type.
        /// </summary>
        /// <seealso cref="SelectItem(TItem)"/>
        public static readonly Infragistics.Models.Data.DataAction SelectItemAction = new Infragistics.Models.Data.DataAction(DataTypeInstance, "SelectItem", new System.Type[] { typeof(TItem) }, (t, args) => ((ItemsControl<TItem, TItemEventArgs>)t).PerformSelectItem((TItem)args[0]));

        #endregion // Type Declarations

        #region Member Variables

        private Infragistics.Models.Data.DataCollection<TItem> _items;
        #endregion // Member Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsControl"/> class.
        /// </summary>
        public ItemsControl()
            : base()
        {
            OnInitialized();
        }

        static ItemsControl()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var itemsControlSerializationMetadata = new SerializationMetadata();
            itemsControlSerializationMetadata.Content = ItemsProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, itemsControlSerializationMetadata);
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets the <see cref="TItem"/> instance containing the items within this control.
        /// </summary>
        /// <seealso cref="ItemsProperty"/>
        public Infragistics.Models.Data.DataCollection<TItem> Items
        {
            get
            {
                if (null == _items)
                    _items = new Infragistics.Models.Data.DataCollection<TItem>(this, ItemsProperty);

                return _items;
            }
        }
        /// <summary>
        /// Gets the currently selected item.
        /// </summary>
        public TItem SelectedItem
        {
            get
            {
                return Items.FirstOrDefault(it => it.IsSelected);
            }
        }
        #endregion // Properties

        #region Methods

        #region Static Methods

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 3;
            collection.Add(ItemsProperty);
            collection.Add(SelectItemAction);
            collection.Add(ItemSelectedEvent);
        }
        #endregion // Static Methods

        #region Public Methods

        /// <inheritdoc />
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Selects the specified item.
        /// </summary>
        /// <param name="item"></param>
        public void SelectItem( TItem item )
        {
            DataObjectImpl.Invoke<TItem>(this, SelectItemAction, PerformSelectItem, item );
        }

        /// <summary>
        /// Occurs when a new item is selected in the control.
        /// </summary>
        public event System.EventHandler<TItemEventArgs> ItemSelected
        {
            add { DataObjectImpl.Subscribe(this, ItemSelectedEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }
        #endregion // Public Methods

        #region Protected Methods

        /// <summary>
        /// Creates and returns <see cref="TItemEventArgs"/> instance for the ItemSelected event.
        /// </summary>
        protected abstract TItemEventArgs CreateItemEventArgs( TItem item );

        /// <inheritdoc />
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteCollection(ItemsProperty, Items);
            base.WriteValues(writer);
        }

        /// <inheritdoc />
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if ((object)prop == (object)ItemsProperty) return Items; break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <inheritdoc />
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if ((object)prop == (object)ItemsProperty) DataObjectImpl.ThrowCannotSetCollectionProperty("Items"); break;
            }
            base.SetValue(prop, value);
        }
        #endregion

        #region IItemsControl<TItem> Members

        /// <summary>
        /// Gets the owning <see cref="Control"/>.
        /// </summary>
        Control IContainer.Owner
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the topmost containing <see cref="Control"/>.
        /// </summary>
        Control IContainer.Control
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the number of items contained within this control.
        /// </summary>
        int IContainer.Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// Gets the children instances.
        /// </summary>
        Infragistics.Models.Data.IDataCollection IContainer.Children
        {
            get { return Items; }
        }

        /// <summary>
        /// Gets the X coordinate offset to children.
        /// </summary>
        double IContainer.OffsetX
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the Y coordinate offset to children.
        /// </summary>
        double IContainer.OffsetY
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets a flag indicating whether to clip children.
        /// </summary>
        bool IContainer.ClipsChildren
        {
            get { return DoIClipChildren(); }
        }

        /// <summary>
        /// Returns the control at the specified index.
        /// </summary>
        Control IContainer.ControlAt(int index)
        {
            return Items[index];
        }

        /// <summary>
        /// Inserts an instance of <see cref="Control"/> at the specified index.
        /// </summary>
        void IContainer.Insert(int index, Control control)
        {
            this.Items.Insert(index, CreateChildWrapper(control));
        }

        /// <summary>
        /// Removes the <see cref="Control"/> at the specified index.
        /// </summary>
        void IContainer.RemoveAt(int index)
        {
            this.Items.RemoveAt(index);
        }

        /// <summary>
        /// Returns the index of the specified control instance in the container.
        /// </summary>
        int IContainer.IndexOf(Control control)
        {
            var item = this.GetChildItem(control);
            return item != null ? this.Items.IndexOf(item) : -1;
        }

        /// <summary>
        /// Removes the specified <see cref="Control"/> instance.
        /// </summary>
        bool IContainer.Remove(Control control)
        {
            var item = this.GetChildItem(control);
            return item != null && this.Items.TryRemove(item);
        }

        /// <inheritdoc />
        public virtual bool AcceptsChild(Infragistics.Models.Data.DataObject child)
        {
            return child is TItem;
        }
        #endregion


        #region Public Methods

        /// <inheritdoc />
        public void UpdateDependenciesForSelected()
        {
            this.UpdateDependencies("SelectedItem");
        }

        #endregion // Public Methods


        #region Protected Methods

        /// <summary>
        /// Creates and returns the item to wrap the specified child instance.
        /// </summary>
        protected virtual TItem CreateChildWrapper(Infragistics.Prototypes.Model.Views.Control child)
        {
            return child as TItem;
        }

        /// <summary>
        /// Retrieves the contained item for the specified child.
        /// </summary>
        protected virtual TItem GetChildItem(Infragistics.Prototypes.Model.Views.Control child)
        {
            return child as TItem;
        }

        /// <summary>
        /// Returns the clone of the specified child item.
        /// </summary>
        protected virtual TItem CreateCopy(TItem child)
        {
            return child.Clone();
        }

        /// <summary>
        /// Called when a new item has been added.
        /// </summary>
        protected virtual void OnItemAdded(TItem item)
        { UpdateDependenciesForSelected(); }

        /// <summary>
        /// Called when a new item has been removed.
        /// </summary>
        protected virtual void OnItemRemoved(TItem item)
        { UpdateDependenciesForSelected(); }

        /// <summary>
        /// Attaches a listener to the CollectionChanged event of the specified collection.
        /// </summary>
        protected void SubscribeItemCollectionChanged(Infragistics.Models.Data.IDataCollection items)
        {
            items.CollectionChanged += OnItemsCollectionChanged;
        }

        /// <summary>
        /// Detaches the listener from the CollectionChanged event of the specified collection.
        /// </summary>
        protected void UnsubscribeItemCollectionChanged(Infragistics.Models.Data.IDataCollection items)
        {
            items.CollectionChanged -= OnItemsCollectionChanged;
        }

        /// <summary>
        /// Called when an item is selected.
        /// </summary>
        protected virtual void OnSelectingItem(TItem item)
        { }

        /// <summary>
        /// Return true if the control should always clip its children
        /// </summary>
        /// <returns></returns>
        protected virtual bool DoIClipChildren()
        {
            return true;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Called when the control has been initialized.
        /// </summary>
        private void OnInitialized()
        {
            // begin item collection listening
            this.SubscribeItemCollectionChanged(this.Items);
        }

        /// <summary>
        /// Performs the item selection operation.
        /// </summary>
        private void PerformSelectItem(TItem item)
        {
            if (item == null)
                return;

            this.OnSelectingItem(item);

            item.IsSelected = true;

            for (int i = 0; i < this.Items.Count; i++)
            {
                var it = this.Items[i];

                if (it != item)
                {
                    it.IsSelected = false;
                }
            }

            this.UpdateDependencies("SelectedItem");
            this.Raise<TItemEventArgs>( ItemSelectedEvent, this.CreateItemEventArgs(item));
        }

        /// <summary>
        /// Called when the collection of items is changed.
        /// </summary>
        private void OnItemsCollectionChanged(object sender, Infragistics.Models.Data.DataCollectionChangedEventArgs e)
        {
            for (int i = 0; i < e.OldItems.Length; i++)
            {
                var old = e.OldItems[i] as TItem;

                if (old != null)
                    this.OnItemRemoved(old);
            }

            for (int i = 0; i < e.NewItems.Length; i++)
            {
                var it = e.NewItems[i] as TItem;

                if (it != null)
                {
                    this.OnItemAdded(it);

                    if (it.IsSelected)
                    {
                        this.SelectItem( it );
                        return;
                    }
                }
            }
        }

        #endregion

        #endregion // Methods
    }
}
