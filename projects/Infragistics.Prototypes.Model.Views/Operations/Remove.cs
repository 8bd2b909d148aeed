using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// Defines a remove operation.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Remove : ChangeOperation, IPropertyChangeOperation
	{
		#region Data type

		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.Model.Views.Operations",
			"Remove",
			DataTypeKind.Class,
			typeof(Remove),
			typeof(ChangeOperation),
			null,
			t => new Remove(),
			LoadTypeMembers,
			null);

		public static readonly DataProperty PropertyProperty = DataProperty.Create(DataTypeInstance, "Property", typeof(DataProperty), null, DataPropertyFlags.None);

		public static readonly DataProperty ItemProperty = DataProperty.Create(DataTypeInstance, "Item", typeof(Object), null, DataPropertyFlags.None);

		private DataProperty _property;
		private Object _item;

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(PropertyProperty);
			collection.Add(ItemProperty);
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteDataObject(PropertyProperty, _property);
			writer.WriteObject(ItemProperty, _item);
			base.WriteValues(writer);
		}

		protected override Object GetValue(DataProperty prop, Boolean createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == ItemProperty)
					{
						return Item;
					}
					break;
				case 8:
					if (prop == PropertyProperty)
					{
						return Property;
					}
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, Object value)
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

		#endregion

		#region Properties

		public override OperationType OperationType
		{
			get { return OperationType.Remove; }
		}

		public DataProperty Property
		{
			get { return _property; }
			set
			{
				if (!ReferenceEquals(_property, value))
				{
					DataObjectImpl.SetDataObjectValue(this, PropertyProperty, value, null, ref _property);
				}
			}
		}

		public Object Item
		{
			get { return _item; }
			set
			{
				if (_item != value)
				{
					DataObjectImpl.SetObjectValue(this, ItemProperty, value, OnItemPropertyChanged, ref _item);
				}
			}
		}

		#endregion

		#region Constructors

		private void OnInitialized()
		{
			CanDefineDuration = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Remove" /> class.
		/// </summary>
		public Remove()
		{
			OnInitialized();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Updates the DataObject targets.
		/// </summary>
		public override void UpdateTargets(Func<String, String> mapper)
		{
			base.UpdateTargets(mapper);

			String str = Item as String;
			if (str != null)
			{
				Item = mapper(str);
			}
		}

		/// <summary>
		/// Visits this object instance.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		/// <param name="arg">The optional visitor arg.</param>
		public override void Visit<T>(IOperationVisitor<T> visitor, T arg)
		{
			visitor.Visit(this, arg);
		}

		/// <summary>
		/// Check whether source is same as this instance with loose comparison.
		/// </summary>
		/// <param name="value">The source.</param>
		/// <returns>Returns whether the source matches this instance.</returns>
		public override Boolean Equals(IViewValue value)
		{
			Remove operation = value as Remove;
			return operation != null && operation.Target == Target && operation.Property == Property && Operation.SameItem(operation.Item, Item);
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return SR.OperationRemove(Item ?? String.Empty);
		}

		#region GetDependsOnIds
		/// <summary>
		/// Gets the ids for all target object that this operation depends on
		/// </summary>
		protected override String[] GetDependsOnIds()
		{
			if (Item is String)
			{
				return new[] { Target, (String)Item };
			}

			return new[] { Target };
		}
		#endregion //GetDependsOnIds

		#region Execute
		protected override IAppliedOperation Execute(OperationContext context)
		{
			var target = context.Resolve(Target, throwIfNotFound: false);
			if (target == null)
			{
				return null;
			}

			IDataCollection collection;
			Object item;
			GetTargetAndCollection(context, ref target, out collection, out item);

			if (collection == null)
			{
				return null;
			}

			return RemoveFrom(target, collection, item, context);
		}
		#endregion Execute

		#endregion //Methods

		#region Auxilary

		#region GetTargetAndCollection
		private void GetTargetAndCollection(OperationContext context, ref ViewElement target, out IDataCollection collection, out Object item)
		{
			if (Property == null && Item == null)
			{
				if (target.ParentProperty != null)
				{
					item = target;
					collection = target.ParentProperty.GetValue(target.ParentElement) as IDataCollection;
					target = (ViewElement)target.ParentElement;
				}
				else
				{
					item = null;
					collection = null;
				}
			}
			else if (Property != null && Item != null)
			{
				var value = (DataObject)Property.GetValue(target);
				collection = Operation.GetTargetCollection(value);

				var dataItem = Item as DataObject;
				if (dataItem != null && !(dataItem is IViewValue))
				{
					item = context.ToSceneObject(dataItem, context.SceneInstance);
				}
				else
				{
					item = Item;
				}
			}
			else
			{
				collection = null;
				item = null;
			}
		}
		#endregion //GetTargetAndCollection

		#region GetIndex
		private Int32 GetIndex(IDataCollection collection, ref Object item)
		{
			var viewValueItem = item as IViewValue;
			if (viewValueItem != null)
			{
				for (int i = 0; i < collection.Count; i++)
				{
					var collectionItem = collection[i] as IViewValue;
					if (collectionItem != null && viewValueItem.Equals(collectionItem))
					{
						item = collectionItem;
						return i;
					}
				}
				return -1;
			}

			return collection.IndexOf(item);
		}
		#endregion //GetIndex

		#region RemoveFrom

		#region RemoveItem
		/// <summary>
		/// Remote an instance Value or ViewElement from a given collection of a ViewElement target.
		/// </summary>
		/// <param name="target">The target that contains the collection.</param>
		/// <param name="collection">The targets collection.</param>
		/// <param name="item">The item to remove. Can be Value or ViewElement.</param>
		/// <param name="currentIndex">The current index of the item in the collection.</param>
		/// <returns>AppliedRemove result.</returns>
		private AppliedRemove RemoveItem(ViewElement target, IDataCollection collection, Object item, Int32 currentIndex)
		{
			// Performs applying logic.
			collection.RemoveAt(currentIndex);

			// Creates a rollback context, which should restore the state from this point.
			var rollbackAction = new RollbackAction(rollbackContext =>
				{
					collection.Insert(currentIndex, item);

					rollbackContext.NotifyEnded(true);
				});

			// Creates a applied remove instance.
			return new AppliedRemove(this, target, rollbackAction, null, collection, item, currentIndex);
		}
		#endregion

		#region RemoveControl
		/// <summary>
		/// Remove a control(<see cref="ViewElement"/>) from given target and collection. Applies animaitons by default.
		/// </summary>
		/// <param name="context">The context to used when build the animation.</param>
		/// <param name="target">The target that contains the collection.</param>
		/// <param name="collection">The <see cref="ViewElement"/> ParentElement collection.</param>
		/// <param name="control">The control to remove.</param>
		/// <returns>AppliedRemove result.</returns>
		private AppliedRemove RemoveControl(
			OperationContext context,
			ViewElement target,
			IDataCollection collection,
			Control control)
		{
			// Stores the control's original opacity.
			var originalOpacity = control.Opacity;

			// Index of the element within the collection, after done with the animation.
			Int32 index = -1;

			// Creates the remove animation.
			var animation = OperationAnimations.ApplyRemove(
                context,
				control,
				context.ApplyEffects ? this.Duration : 0,
				context.ApplyEffects ? this.StartTimeMilliseconds : 0,
				this.Easing,
				this,
				done =>
				{
					if (!done)
					{
						return;
					}

					control.Opacity = originalOpacity;
					index = collection.IndexOf(control);

					if (index != -1)
					{
						collection.RemoveAt(index);
					}
				});

			// Creates a rollback context, which should restore the state from this point.
			var rollbackAction = new RollbackAction(rollbackContext =>
			{
				if (index != -1 && !collection.Contains(control))
				{
					collection.Insert(Math.Min(index, collection.Count), control);
				}

				control.Opacity = 0;

				// Binds to rollback animation done to reset the opacity.
				rollbackContext.Ended += (sender, e) =>
					{
						control.Opacity = originalOpacity;
					};
				animation.Rollback(rollbackContext);
			});

			// Wraps the operation with a AppliedRemove.
			var result = new AppliedRemove(this, target, rollbackAction, animation, collection, control, index);

			return result;
		}
		#endregion

		#region RemoveFrom
		/// <summary>
		/// Remove a control or value from given target and collection. Applies animaitons by default.
		/// </summary>
		/// <param name="target">The target that contains the collection.</param>
		/// <param name="collection">The targets collection.</param>
		/// <param name="item">The item to remove. Can be Value or ViewElement.</param>
		/// <returns>AppliedRemove result.</returns>
		private IAppliedOperation RemoveFrom(ViewElement target, IDataCollection collection, Object item, OperationContext context)
		{
			var currentIndex = GetIndex(collection, ref item);

			if (currentIndex == -1)
			{
				if (collection.OwnerProperty.IsEventCommand)
				{
					// this is happening for event commands that define "CanExecute"; the op is bound weakly
					// to its values, possibly requiring a removal operation that is ambiguous because it is
					// unknown which optijon it should remove but because of how CanExecute updates we can get
					// away without a rollback because after the next update, there would be a new collection
					// with a new operation with a _new_ AnyValue
					if (item is AnyValue)
					{
						return null;
					}

					// when there is a CanExecute check, the object is not present but we need to maintain
					// it as if it were present for rollback, this is also a const operation that can affect
					// itself because of its hashcode implementation
					return new AppliedRemove(this, target, null, null,
						collection, Operation.CloneValue((DataObject)item, context), collection.Count);
				}

				return null;
			}

			Control control = item as Control;

			return (control != null)
				? RemoveControl(context, target, collection, control)
				: RemoveItem(target, collection, item, currentIndex);
		}
		#endregion
		#endregion

		#region OnItemPropertyChanged

		private void OnItemPropertyChanged(Object oldValue, Object newValue)
		{
			UpdateDependsOnIds();
		}
		#endregion

		#endregion //Auxilary                
	}
}
