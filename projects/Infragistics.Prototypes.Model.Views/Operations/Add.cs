using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	using System.CodeDom.Compiler;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Clone;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Models.Data.Visitors;
	using Infragistics.Models.Presentation;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Animations;
	using Infragistics.Prototypes.Model.Views.Data;
	using Infragistics.Prototypes.Model.Views.Operations;

	/// <summary>
	/// This is an auto-generated class representing the Add operation.
	/// </summary>
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Add
		: ChangeOperation, IPropertyChangeOperation
	{
		/// <summary>
		/// Indicates that an item should be added to the end of the collection.
		/// </summary>
		public const int AddLast = -1;
		public static readonly DataType DataTypeInstance;
		public static readonly DataProperty PropertyProperty;
		public static readonly DataProperty ItemProperty;
		public static readonly DataProperty BeforeProperty;

		/// <summary>
		/// Gets the operation type identifier for this operation.
		/// </summary>
		public override OperationType OperationType
		{ [DebuggerStepThrough] get { return OperationType.Add; } }

		#region Overrides
		
		/// <summary>
		/// Accepts a visitor by calling the 'Visit' method on the visitor.
		/// </summary>
		/// <param name="visitor">An IOperationVisitor to be accepted.</param>
		public override void Visit<T>(IOperationVisitor<T> visitor, T arg)
		{ 
			visitor.Visit(this, arg); 
		}

		/// <summary>
		/// Returns a human readable string representation of this operation.
		/// </summary>
		/// <returns>A human readable string.</returns>
		public override string ToString()
		{
			return SR.OperationAdd(this.Item);
		}

		/// <summary>
		/// Gets the objects of the item this operation adds.
		/// </summary>
		public IEnumerable<DataObject> GetAddedObjects()
		{
			DataObject dataObject = this.Item as DataObject;
			if (null != dataObject)
				return DataVisitor.GetObjects(dataObject);

			return DataPool.Empty<DataObject>();
		}

		#endregion //Overrides

		#region IViewValue Members
		public override Boolean Equals(IViewValue value)
		{
			var other = value as Add;
			return (other != null &&
				other.Target   == this.Target &&
				other.Property == this.Property &&
				other.Before   == this.Before &&
				Operation.SameItem(other.Item, this.Item)
				);
		}
		#endregion

		#region Operation Overrides

		/// <summary>
		/// Applies the operation to the given view.
		/// </summary>
		/// <param name="context">The context in which the operation will be applied.</param>
		/// <returns>An operation representing the reverse operation for rolling back the changes to the <see cref="View"/>.</returns>
		protected override IAppliedOperation Execute(OperationContext context)
		{
			ViewElement element = context.Resolve(this.Target, false);
			if (element != null)
			{
				DataObject container;
				if (this.Property == null)
					container = element;
				else
				{
					container = (DataObject)this.Property.GetValue(element);
					if (container == null)
						return null;
				}
				return this.AddItem(element, GetTargetCollection(container), context);
			}
			return null;
		}

		#endregion // Operation Overrides

		#region Methods

		private IAppliedOperation AddItem(ViewElement target, IDataCollection collection, OperationContext context)
		{
			var parent = collection.OwnerObject as Control;
			var index = GetStartIndex(collection, context);
			bool isRelativeItem;
			object relativeItem;
			if (!TryGetValue(collection.ItemType, this.Item, parent, context, target, out isRelativeItem, out relativeItem))
				return null;

			// We should not do any work if we're trying to insert an item before iself (isRelativeItem == true),
			// but unless the item immediately precedes it in the collection, in which case index would end as being 
			// the same as its current position.
			var performInsert = true;

			var item = this.Item as ViewElement; 
			if (item != null)
			{
				var elementParent = collection.OwnerObject as ViewElement;
				var existingItem = context.Resolve(elementParent, item.Id, false, false);

				if (existingItem == null ) // No existing item with specified id. 
				{
					if(isRelativeItem) // We'll try using relative item if it was not found by id
						existingItem = (ViewElement)relativeItem;
				}

				if (existingItem != null && existingItem.GetDataType() == item.GetDataType())
				{
					int existingIndex = collection.IndexOf(existingItem);

					if (existingIndex != -1)
					{
						index = existingIndex;
						collection.RemoveAt(existingIndex);
					}
					else // reused item is in another collection
					{
						Control existingControl = existingItem as Control;
						if (existingControl != null && existingControl.ParentContainer != null)
							existingControl.ParentContainer.Remove(existingControl);
					}

					this.ReapplyAddElement(context, elementParent, existingItem, item, context.SceneInstance);
				}
			}
			else if (isRelativeItem)
			{
				var existingItemIndex = collection.IndexOf(relativeItem);
				if (existingItemIndex != -1)
				{
					if (existingItemIndex != index) // item is in same collection and is not immediately after the item 
					{
						collection.RemoveAt(existingItemIndex);
						if (existingItemIndex < index)
							index -= 1;
					}
					else
						performInsert = false; // performing an insert of an existing item in its current position would mess itself up
				}
			}

			var control = relativeItem as Control;
			if (control != null)
			{
				if (performInsert)
					collection.Insert(index, relativeItem);

				// if the control contains a SharedControl, we need to call ApplyTemplate or the SharedControl's content
				// will not exist when its timeline runs.
				var sharedControls = DataVisitor.GetObjects(control, p => p.IsCalculated).OfType<SharedControl>().ToArray();
				foreach (var sharedControl in sharedControls)
				{
					sharedControl.ApplyTemplate(false);
				}
				var originalOpacity = control.Opacity;
				var addAnimation = OperationAnimations.ApplyAdd(context, control, context.ApplyEffects ? this.Duration : 0, context.ApplyEffects ? this.StartTimeMilliseconds : 0, this.Easing, this);  
				IAppliedOperation appliedOperation = new AppliedAdd(this, target, this.CreateAddControlRollback(collection, control, addAnimation, originalOpacity), addAnimation, collection, relativeItem, index);
				return appliedOperation;
			}
			if (performInsert)
				collection.Insert(index, relativeItem);
			return new AppliedAdd(this, target, this.CreateAddItemRollback(collection, relativeItem), null, collection, relativeItem, index);
		}

		private RollbackAction CreateAddControlRollback(IDataCollection collection, Control control, IAnimationInstance animation, double originalOpacity)
		{
			return new RollbackAction(rollbackContext =>
				{

					rollbackContext.Ended += (sender, e) =>
						{
							if (e.Completed)
							{
								control.Opacity = originalOpacity;
								collection.Remove(control);
							}
						};
					animation.Rollback(rollbackContext);
				});
		}

		private RollbackAction CreateAddItemRollback(IDataCollection collection, object item)
		{
			return new RollbackAction(rollbackContext =>
				{
					collection.Remove(item);
					rollbackContext.NotifyEnded(true);
				});
		}

		private void ReapplyAddElement(OperationContext context, ViewElement parent, ViewElement reusedItem, ViewElement originalItem, ISceneInstance currentScene)
		{
			var difference = new AddDifferenceWriter();
			var operations = difference.CalculateDifferences(reusedItem, originalItem);
			var bindScope = new ViewElementBindScope(reusedItem);
			DataBindingResolver.AttachBindScope(reusedItem, bindScope);
			var operationContext = OperationContext.CreateOperationContext(new ViewElementBindScope(reusedItem), currentScene, reusedItem, false);
			foreach (var operation in operations)
			{
				operation.PerformExecute(operationContext);
				if (operation.OperationType == OperationType.Add)
				{
					DataVisitor.Visit(reusedItem, (s, p, v) =>
						{
							if (p != null)
							{
								if (p.IsCalculated || !p.IsCloneable)
									return VisitorAction.Skip;
							}
							var item = v as Control;

							// if an item was added with a specified id that already existed in the parent, it is important
							// that it is reused in order to avoid duplicate ids, that are disallowed
							if (item != null)
							{
								var existingItem = (Control)context.Resolve(parent, item.Id, false, false);
								if (existingItem != null)
								{
									var existingParent = item.ParentContainer;
									if (existingParent != existingItem.ParentContainer)
									{
										existingItem.ParentContainer.Remove(existingItem);
										var insertIndex = existingParent.IndexOf(item);
										existingParent.Children.RemoveAt(insertIndex);
										existingParent.Insert(insertIndex, existingItem);
									}
									this.ReapplyAddElement(context, parent, existingItem, item, currentScene);
								}
							}

							return VisitorAction.Continue;
						});
				}
			}
			difference.ResetSharedControls();
			DataBindingResolver.DetachBindScope(reusedItem, bindScope);
		}
		
		private int GetStartIndex(IDataCollection collection, OperationContext context)
		{
			int index = AddLast;
			if (!String.IsNullOrEmpty(this.Before))
			{
				ViewElement before = context.Resolve(this.Before, false);
				if (before != null)
					index = collection.IndexOf(before);
			}
			if (index == AddLast)
				index = collection.Count;
			return index;
		}

		#endregion Methods

		#region Type Declaration

		static Add()
		{
			DataTypeInstance = new DataType(
				"Infragistics.Prototypes.Model.Views.Operations",
				"Add",
				DataTypeKind.Normal,
				typeof(Add),
				typeof(ChangeOperation),
				null,
				t => new Add(),
				LoadTypeMembers);

			PropertyProperty = DataProperty.Create(DataTypeInstance, "Property", typeof(DataProperty), null, DataPropertyFlags.None);
			ItemProperty = DataProperty.Create(DataTypeInstance, "Item", typeof(object), null, DataPropertyFlags.None);
			BeforeProperty = DataProperty.Create(DataTypeInstance, "Before", typeof(System.String), "", DataPropertyFlags.None);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var serializationMetadata = new SerializationMetadata();
			serializationMetadata.Content = ItemProperty;
			DataObjectImpl.AddMetadata(DataTypeInstance, serializationMetadata);
		}

		public Add()
		{
			this.Initialize();
			this.OnInitialized();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 3;
			collection.Add(Add.PropertyProperty);
			collection.Add(Add.ItemProperty);
			collection.Add(Add.BeforeProperty);
		}

		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteDataObject(PropertyProperty, _property);
			writer.WriteObject(ItemProperty, _item);
			writer.WriteString(BeforeProperty, _before);

			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == ItemProperty)
						return this.Item;
					break;
				case 6:
					if (prop == BeforeProperty)
						return this.Before;
					break;
				case 8:
					if (prop == PropertyProperty)
						return this.Property;
					break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == ItemProperty)
					{
						this.Item = value;
						return;
					}
					break;
				case 6:
					if (prop == BeforeProperty)
					{
						this.Before = (System.String)value;
						return;
					}
					break;
				case 8:
					if (prop == PropertyProperty)
					{
						this.Property = (DataProperty)value;
						return;
					}
					break;
			}
			base.SetValue(prop, value);
		}

		private void Initialize()
		{
			Before = String.Empty;
		}


		#endregion  // Type Declaration

		#region Properties

		#region Property

		private DataProperty _property;

		/// <summary>
		/// Gets or sets the value of &lt;see cref="Property"/&gt;.
		/// </summary>
		public DataProperty Property
		{
			[DebuggerStepThrough]
			get { return _property; }
			[DebuggerStepThrough]
			set { if (_property != value) { DataObjectImpl.SetDataObjectValue(this, PropertyProperty, value, null, ref _property); } }
		}
		#endregion //Property

		#region Item

		private Object _item;

		/// <summary>
		/// Gets or sets the value of &lt;see cref="Item"/&gt;.
		/// </summary>
		public Object Item
		{
			[DebuggerStepThrough]
			get { return _item; }
			[DebuggerStepThrough]
			set { if (_item != value) { DataObjectImpl.SetObjectValue(this, ItemProperty, value, this.OnItemPropertyChanged, ref _item); } }
		}

		#endregion //Item

		#region Before

		private String _before;

		/// <summary>
		/// Gets or sets the value of &lt;see cref="Before"/&gt;.
		/// </summary>
		public String Before
		{
			[DebuggerStepThrough]
			get { return _before; }
			[DebuggerStepThrough]
			set { if (_before != value) { DataObjectImpl.ValidateStringValue(value, "Before"); DataObjectImpl.SetValue<String>(this, BeforeProperty, value, null, ref _before); } }
		}

		#endregion //Before

		#region Event Handlers 

		private void OnItemPropertyChanged(Object oldValue, Object newValue)
		{
			if (this.Item is Infragistics.Models.Data.IVirtualized)
			{
				CanDefineDuration = false;
				this.Description = SR.SetOperationDescription("Value");
			}
			else
			{
				CanDefineDuration = true;
				this.Description = SR.Add;
			}
		}

		private void OnInitialized()
		{
			CanDefineDuration = true;
            this.Description = SR.Add;
        }

        #endregion

        #region ViewElementBindScope class

        internal class ViewElementBindScope : IBindScopeInternal
        {
            public ViewElementBindScope(ViewElement element)
            {
                _element = element;
            }
            private readonly ViewElement _element;

            public ViewElement Root
            {
                get { return _element; }
            }

            public ViewElement Control
            {
                get { return _element; }
            }

            public View View
            {
                get { return _view ?? (_view = new Page()); }
            }
            private View _view;

            public IBindScope Parent
            {
                get { return null; }
            }

            public ControlMap ControlMap
            {
                get
                {
                    if (this._controlMap == null)
                    {
                        this._controlMap = new ControlMap(this);
                    }

                    return this._controlMap;
                }
            }
            private ControlMap _controlMap;


            public SceneManager SceneManager
            {
                get { return null; }
            }

            public DataObject Resolve(String id, bool searchParent = true, bool throwIfNotFound = true)
            {
                return ObjectReference.Resolve(this, id, searchParent, throwIfNotFound);
            }

            public T ToSceneObject<T>(T viewObject, ISceneInstance includeScene, bool throwIfNotFound = true) where T : DataObject
            {
                return ObjectReference.ToSceneObject(this, viewObject, includeScene, throwIfNotFound);
            }

            public T ToViewObject<T>(T sceneObject) where T : DataObject
            {
                return ControlMap.GetSceneMapping(sceneObject);
            }

        }

        #endregion

        #region AddDifferenceWriter class

        private class AddDifferenceWriter : DifferenceWriter
        {
            private struct SharedControlEntry
            {
                private readonly SharedControl _source;
                private readonly SharedControl _target;

                public SharedControlEntry(SharedControl source, SharedControl target)
                {
                    _source = source;
                    _target = target;
                }

                public void Reapply()
                {
                    // The list keeps its objects, so the undo records of that list still meet them;
                    // only clones of the customizations it lacks are appended. After a Reset, which
                    // empties only the document's list, it keeps entries the document no longer has:
                    // the template instance applies the document's list, so they are not read.
                    _source.Customizations.AddRange(_target.Customizations.Skip(_source.Customizations.Count).Select(c => c.Clone(true)));
                    _source.Reapply();
                }
            }

            private List<SharedControlEntry> _sharedControls;

            public AddDifferenceWriter()
                : base(null, null, false)
            {
            }

            public void ResetSharedControls()
            {
                if (_sharedControls != null)
                {
                    for (var i = 0; i < _sharedControls.Count; i++)
                        _sharedControls[i].Reapply();
                }
            }

            /// <inheritdoc/>
            protected override void BeforeVisit(DataObject source, DataProperty property, DataObject target)
            {
                SharedControl control = source as SharedControl;
                if (control != null)
                {
                    if (_sharedControls == null)
                        _sharedControls = new List<SharedControlEntry>();
                    _sharedControls.Add(new SharedControlEntry(control, (SharedControl)target));
                }
                base.BeforeVisit(source, property, target);
            }

            /// <summary>
            /// When overridden, indicates whether the property should be written to the operations.
            /// </summary>
            /// <param name="property">The property.</param>
            /// <returns>True to not write the property and ignore it.</returns>
            protected override bool IgnoreProperty(DataProperty property)
            {
                return base.IgnoreProperty(property) || property == SharedControl.CustomizationsProperty || property == SharedControl.InstanceProperty;
            }

            protected override object Copy(DataProperty property, object value)
            {
                return value;
            }
        }

        #endregion

        #endregion // Properties

    }
}
