using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Animations;
using System;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// Represents a view operation that removes an item from a collection.
	/// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Remove : ChangeOperation, IPropertyChangeOperation
    {
        private DataProperty _property;
        private object _item;

        /// <summary>
        /// Initializes a new remove operation.
        /// </summary>
        public Remove()
        {
            OnInitialized();
        }

        /// <summary>
        /// Implements the <see cref="OperationType"/> method.
        /// </summary>
        /// <returns><see cref="OperationType.Remove"/></returns>
        public override OperationType OperationType => OperationType.Remove;

        /// <summary>
        /// Implements the accept of the visitor pattern.
        /// </summary>
        /// <typeparam name="T">The type of the argument passed to the visitor.</typeparam>
        /// <param name="visitor">The visit to call (this)</param>
        /// <param name="arg">The argument to pass to the visitor.</param>
        public override void Visit<T>(IOperationVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }

        /// <summary>
        /// Implements <see cref="Operation.Equals"/> method.
        /// </summary>
        /// <param name="other">The other object</param>
        /// <returns>True if equal.</returns>
        public override bool Equals(IViewValue value)
        {
            Remove other = value as Remove;
            return other != null && other.Target == Target && other.Property == Property && Operation.SameItem(other.Item, Item);
        }

        /// <summary>
        /// Implements <see cref="Operation.ToString"/> method.
        /// </summary>
        /// <returns>The description of the operation.</returns>
        public override string ToString() => SR.OperationRemove(Item ?? string.Empty);

        /// <summary>
        /// Implements <see cref="Operation.GetQualifiedDependsOnIds"/> method.
        /// </summary>
        /// <returns>The target and value if a view element.</returns>
        public override string[] GetQualifiedDependsOnIds()
        {
            if (Item is string)
                return new string[] { Target, (string)Item };

            return new string[] { Target };
        }

        /// <summary>
        /// Implements <see cref="Operation.Execute(OperationContext)"/>
        /// </summary>
        /// <param name="context">The context in which to execute the operation.</param>
        /// <returns>The applied operation indicating how to rollback the operation.</returns>
        protected override IAppliedOperation Execute(OperationContext context)
        {
            ViewElement target = context.Resolve(this.Target, false);
            if (target == null)
                return null;

            IDataCollection collection;
            object item;

            GetTargetAndCollection(context, ref target, out collection, out item);

            if (collection == null)
                return null;

            return RemoveFrom(target, collection, item, context);
        }

        private void GetTargetAndCollection(OperationContext context, ref ViewElement target, out IDataCollection collection, out object item)
        {
            if (Property == null && Item == null)
            {
                if (target.ParentProperty != null)
                {
                    item = target;
                    collection = target.ParentProperty.GetValue(target.ParentElement) as IDataCollection;
                    target = target.ParentElement;
                }
                else
                {
                    item = null;
                    collection = null;
                }
            }
            else if (Property != null && Item != null)
            {
                collection = Operation.GetTargetCollection((DataObject)Property.GetValue(target));

                DataObject obj = Item as DataObject;
                if (obj != null && !(obj is IViewValue))
                    throw new NotSupportedException("Remove operations cannot remove dataobjects that are neither ViewElement or IViewValue instances");
                item = Item;
            }
            else
            {
                collection = null;
                item = null;
            }
        }

        private int GetIndex(IDataCollection collection, ref object item)
        {
            IViewValue valueToRemove = item as IViewValue;
            if (valueToRemove != null)
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    IViewValue value = collection[i] as IViewValue;
                    if (value != null && valueToRemove.Equals(value))
                    {
                        item = value;
                        return i;
                    }
                }
                return -1;
            }
            
            return collection.IndexOf(item);
        }

        private IAppliedOperation RemoveFrom(ViewElement target, IDataCollection collection, object item, OperationContext context)
        {
            int currentIndex = GetIndex(collection, ref item);
            if (currentIndex == -1)
            {
                if (collection.OwnerProperty.IsEventCommand)
                {
                    if (item is AnyValue)
                        return null;
                    var copy = Operation.CloneValue((DataObject)item, context);
                    return new AppliedRemove(this, target, null, null, collection, copy, collection.Count);
                }

                return null;
            }

            if (context.ApplyEffects)
            {
                if (item is Control)
                    return RemoveControl(context, target, collection, (Control)item);

                return RemoveItem(target, collection, item, currentIndex);
            }

            collection.RemoveAt(currentIndex);
            return new AppliedRemove(this, target, CreateRollback(collection, item, currentIndex), null, collection, item, currentIndex);
        }

        private AppliedRemove RemoveControl(OperationContext context, ViewElement target, IDataCollection collection, Control control)
        {
            double originalOpacity = control.Opacity;
            int index = -1;
            var animation = OperationAnimations.ApplyRemove(context, control, context.ApplyEffects ? this.Duration : 0, context.ApplyEffects ? this.StartTimeMilliseconds : 0, Easing, this, (done) =>
            {
                if (done)
                {
                    control.Opacity = originalOpacity;
                    index = collection.IndexOf(control);
                    if (index != -1)
                        collection.RemoveAt(index);
                }
            });

            RollbackAction action = new RollbackAction(rollbackContext =>
            {
                if (index != -1 && !collection.Contains(control))
                    collection.Insert(Math.Min(index, collection.Count), control);

                control.Opacity = 0;
                rollbackContext.Ended += (sender, e) =>
                {
                    control.Opacity = originalOpacity;
                };
                animation.Rollback(rollbackContext);
            });

            return new AppliedRemove(this, target, action, animation, collection, control, index);
        }

        private AppliedRemove RemoveItem(ViewElement target, IDataCollection collection, object item, int currentIndex)
        {
            collection.RemoveAt(currentIndex);
            RollbackAction rollback = new RollbackAction((rollbackContext) => 
            {
                collection.Insert(currentIndex, item);
                rollbackContext.NotifyEnded(true);
            });

            return new AppliedRemove(this, target, rollback, null, collection, item, currentIndex);
        }

        private RollbackAction CreateRollback(IDataCollection collection, object target, int index)
        {
            DataContract.NotNull(target, "target");
            return new RollbackAction((context) =>
            {
                collection.Insert(Math.Min(index, collection.Count), target);
                context.NotifyEnded(true);
            });
        }

        private void OnInitialized()
        {
            this.CanDefineDuration = true;
        }

        private void OnItemPropertyChanged(object arg1, object arg2)
        {
            UpdateDependsOnIds();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(PropertyProperty);
            collection.Add(ItemProperty);
        }

        /// <summary>
        /// Gets the data type of this operation.
        /// </summary>
        /// <returns>The data type instance.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes the property values.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(PropertyProperty, _property);
            writer.WriteObject(ItemProperty, _item);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="createDefaultInstance">True to create a default instance.</param>
        /// <returns>The value.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == ItemProperty)
                        return Item;
                    break;
                case 8:
                    if (prop == PropertyProperty)
                        return Property;
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of a property.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="value">The value.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == ItemProperty)
                    {
                        Item = value;
                        return;
                    }
                    break;
                case 8:
                    if (prop == PropertyProperty)
                    {
                        Property = (DataProperty)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        /// <summary>
        /// Gets or sets the collection property from which the item is removed.
        /// </summary>
        public DataProperty Property
        {
            get { return _property; }
            set
            {
                if (_property != value)
                    DataObjectImpl.SetDataObjectValue<DataProperty>(this, PropertyProperty, value, null, ref _property);
            }
        }

        /// <summary>
        /// Gets or sets the item to remove.
        /// </summary>
        public object Item
        {
            get { return _item; }
            set
            {
                if (_item != value)
                    DataObjectImpl.SetObjectValue(this, ItemProperty, value, OnItemPropertyChanged, ref _item);
            }
        }

        /// <summary>
        /// The data type of the remove operation.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Operations", "Remove", DataTypeKind.Class, typeof(Remove), typeof(ChangeOperation), (Type[])null, t => new Remove(), LoadTypeMembers, (DataSerializer)null);

        /// <summary>
        /// The Property property.
        /// </summary>
        public static readonly DataProperty PropertyProperty = DataProperty.Create(DataTypeInstance, "Property", typeof(DataProperty), null, DataPropertyFlags.None);

        /// <summary>
        /// The Item property.
        /// </summary>
        public static readonly DataProperty ItemProperty = DataProperty.Create(DataTypeInstance, "Item", typeof(object), null, DataPropertyFlags.None);
    }
}
