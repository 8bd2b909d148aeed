namespace Infragistics.Prototypes.Model.Views.Operations {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Models.Data.Visitors;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Views.Animations;
	using Infragistics.Prototypes.Model.Views.Templates;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Add : ChangeOperation, IPropertyChangeOperation {
		#region Constants
		public const int AddLast = -1;
		#endregion
		#region Data Type
		public static readonly DataType DataTypeInstance;

		#region Static Constructor
		static Add() {
			DataTypeInstance = new DataType(
				"Infragistics.Prototypes.Model.Views.Operations",
				"Add",
				DataTypeKind.CompositeType,
				typeof(Add),
				typeof(ChangeOperation),
				null,
				(t) => new Add(),
                LoadTypeMembers,
				null);

			PropertyProperty = DataProperty.Create(DataTypeInstance, "Property", typeof(DataProperty), null, DataPropertyFlags.None);
			ItemProperty = DataProperty.Create(DataTypeInstance, "Item", typeof(Object), null, DataPropertyFlags.None);
			BeforeProperty = DataProperty.Create(DataTypeInstance, "Before", typeof(String), String.Empty, DataPropertyFlags.None);
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            // Set up serialization.
            var contentMetadata = new SerializationMetadata();
            contentMetadata.Content = ItemProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, contentMetadata);
		}
		#endregion

		/// <summary>
		/// Instantiates a new instance of the <see cref="Add"/> class.
		/// </summary>
		public Add() : base() {
			// Initialize properties to empty arrays/null/empty strings.
			this.Initialize();

			this.OnInitialized();
		}

		/// <summary>
		/// Loads the type members.
		/// </summary>
		/// <remarks>
		/// For meta-data updates, the implementation of this method can add, modify, or remove members from the collection.
		/// New properties cannot be added to the data type after it is initialized.
		/// </remarks>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
			collection.Capacity = 3;
            collection.Add(PropertyProperty);
            collection.Add(ItemProperty);
            collection.Add(BeforeProperty);
		}

		/// <summary>
		/// Gets the type instance for this <see cref="DataObject"/> instance.
		/// </summary>
		/// <returns>
		/// The type instance for this <see cref="DataObject"/> instance.
		/// </returns>
		public override DataType GetDataType() {
			return DataTypeInstance;
		}

        /// <summary>
        /// Writes the serializable members to the property writer.
        /// </summary>
        /// <param name="writer">The property writer to write to.</param>
        protected override void WriteValues(IDataPropertyWriter writer) {
            writer.WriteDataObject(PropertyProperty, _property);
            writer.WriteObject(ItemProperty, _item);
            writer.WriteString(BeforeProperty, _before);
            base.WriteValues(writer);
        }

		/// <summary>
		/// Gets the value of the property.
		/// </summary>
		/// <param name="prop">The property to evaluate.</param>
		/// <param name="createDefaultInstance"><c>true</c>, if an instance of the property should be created if it doesn't exist.</param>
		/// <returns>
		/// The value of the property, <c>null</c> if the value doesn't exist and an instance was not requested or the property is not valid for this object.
		/// </returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            switch (prop.Name.Length) {
                case 4:
                    if (prop == ItemProperty) return this.Item;
                    break;
                case 6:
                    if (prop == BeforeProperty) return this.Before;
                    break;
                case 8:
                    if (prop == PropertyProperty) return this.Property;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of the property.
		/// </summary>
		/// <param name="prop">The property whose value is being set.</param>
		/// <param name="value">The value the specified to assign to the property.</param>
        protected override void SetValue(DataProperty prop, object value) {
            switch (prop.Name.Length) {
                case 4:
                    if (prop == ItemProperty) {
                        this.Item = value;
                        return;
                    }
                    break;
                case 6:
                    if (prop == BeforeProperty) {
                        this.Before = (String)value;
                        return;
                    }
                    break;
                case 8:
                    if (prop == PropertyProperty) {
                        this.Property = (DataProperty)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
		}
		#endregion

		#region Properties
		#region Property
		public static readonly DataProperty PropertyProperty;

		// ----------------------------------------------------------------------------------------
		/// <summary>
		/// This property is not part of the public API. Not intended for direct use.
		/// </summary>
		public DataProperty Property {
			get {
				return _property;
			}
			set {
				if ((object)_property != (object)value) {
					DataObjectImpl.SetDataObjectValue(
						this,
						PropertyProperty,
						value,
						null,
						ref _property);
				}
			}
		}

		// reference to the value of the property
		private DataProperty _property;
		#endregion

        #region Item
        public static readonly DataProperty ItemProperty;

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// This property is not part of the public API. Not intended for direct use.
        /// </summary>
        public object Item {
            get {
                return _item;
            }
            set {
                if (_item != value) {
                    DataObjectImpl.SetObjectValue(
                        this,
                        ItemProperty,
                        value,
                        OnItemPropertyChanged,
                        ref _item);
                }
            }
        }

        private void OnItemPropertyChanged(object oldValue, object newValue) {
            if (this.Item is IVirtualized) {
                this.CanDefineDuration = false;
                this.Description = SR.SetOperationDescription("Value");
            }
            else {
                this.CanDefineDuration = true;
                this.Description = SR.Add;
            }
        }

        // reference to the value of the property
        private object _item;
        #endregion

        #region Before
        public static readonly DataProperty BeforeProperty;

        // ----------------------------------------------------------------------------------------
        /// <summary>
        /// This property is not part of the public API. Not intended for direct use.
        /// </summary>
        public String Before {
            get {
                return _before;
            }
            set {
                if (_before != value) {
                    // Validate the new value.
                    DataObjectImpl.ValidateStringValue(value, "Before");

                    DataObjectImpl.SetValue(
                        this,
                        BeforeProperty,
                        value,
                        null,
                        ref _before);
                }
            }
        }

        // reference to the value of the property
        private String _before;
        #endregion

        private void OnInitialized() {
            this.CanDefineDuration = true;
            this.Description = SR.Add;
        }

        /// <summary>
        /// Gets the objects that are contained in the property that will be added to the view when the operation
        /// is applied.
        /// </summary>
        public IEnumerable<DataObject> GetAddedObjects() {
            DataObject dataObject = this.Item as DataObject;
            if (null != dataObject)
                return DataVisitor.GetObjects(dataObject);

            return DataPool.Empty<DataObject>();
		}

		/// <summary>
		/// Returns a description of the operation and the item it adds.
		/// </summary>
		public override string ToString() {
			return SR.OperationAdd(this.Item);
		}

        private void Initialize() {
            this.Before = String.Empty;
        }
        #endregion

        #region IOperation Members

        /// <summary>
        /// Gets the operation type.
        /// </summary>
        public override OperationType OperationType {
            get { return OperationType.Add; }
        }

        /// <summary>
        /// Performs the actual visit operation by calling the type-specific method on the visitor.
        /// </summary>
        /// <typeparam name="T">The type of context passed to the visit method.</typeparam>
        /// <param name="visitor">The visitor to invoke.</param>
        /// <param name="arg">The context passed to the visit method.</param>
        public override void Visit<T>(IOperationVisitor<T> visitor, T arg) { visitor.Visit(this, arg); }
		#endregion

        #region PropertyChangeOperation Members

        public override bool Equals(IViewValue value) {
            Add other = value as Add;
            return other != null && other.Target == Target && (Object)other.Property == (Object)Property && other.Before == Before &&
                SameItem(other.Item, Item);
        }

        protected override IAppliedOperation Execute(OperationContext context) {
            ViewElement target = context.Resolve(Target, false);
            if (target != null) {
                DataObject ownerObject;
                if (Property == null)
                    ownerObject = target;
                else {
                    ownerObject = (DataObject) Property.GetValue(target);
                    if (ownerObject == null)
                        return null;
                }

                var collection = GetTargetCollection(ownerObject);
                return this.AddItem(target, collection, context);
            }

            return null;
        }

        private IAppliedOperation AddItem(ViewElement target, IDataCollection collection, OperationContext context) {
            Control ownerControl = collection.OwnerObject as Control;

            bool existedBefore;
            object itemToAdd;
            if (!TryGetValue(collection.ItemType, this.Item, ownerControl, context, target, out existedBefore, out itemToAdd))
                return null;

            bool mustInsert = true;
            int insertIndex = AddLast;

            ViewElement viewElement = this.Item as ViewElement;
            if (viewElement != null) {
                // Try to find the index of the element that this operation is trying to re-add. It's quite possible
                // that we don't find it (it's been removed out side of this process) in which case we just
                // need to find the index where we will insert the re-added element.
                ViewElement owner = collection.OwnerObject as ViewElement;
                ViewElement originalElement = context.Resolve(owner, viewElement.Id, false, false);

                if (originalElement == null && existedBefore)
                    originalElement = (ViewElement) itemToAdd;

                if (originalElement != null && originalElement.GetDataType() == viewElement.GetDataType()) {
                    // We'll only get here if we're re-adding an existing ViewElement that has been reverted (perhaps
                    // multiple times or as part of a timeline step).
                    // When this happens we want to update the degenerate, if necessary, for any additions that have
                    // occurred to the element after the element is removed from the tree so that we can restore
                    // the element more accurately. We do this by "emulating" the API in the view to reapply the 
                    // modified values on the control so that we'll record the difference between it and the 'original' 
                    // element so that it will reapply them when we come back into this method.
                    int collectionIndex = collection.IndexOf(originalElement);
                    if (collectionIndex != -1) {
                        insertIndex = collectionIndex;
                        collection.RemoveAt(collectionIndex);
                    }
                    else if (null != originalElement.ParentElement) {
                        // The original element is not in this collection, so remove it from where it resides
                        // so that we can move it to where it should now occur.
                        IDataCollection originalCollection = (IDataCollection) originalElement.ParentProperty.GetValue(originalElement.ParentElement);
                        originalCollection.Remove(originalElement);
                    }
                    
                    if (!Module.EditorMode.HasFlag(EditorMode.NoCache)) {
                        this.ReapplyAddElement(context, owner, originalElement, viewElement);
                    }
                }
            }
            else if (existedBefore) {
                int indexInCollection = collection.IndexOf(itemToAdd);
                if (indexInCollection != -1) {
                    insertIndex = this.GetInsertIndex(collection, context);
                    // We already have this item in the collection so we need to determine if we can just move it.
                    if (indexInCollection != insertIndex) {
                        collection.RemoveAt(indexInCollection);
                        if (indexInCollection < insertIndex)
                            insertIndex--;
                    }
                    else {
                        // This item doesn't need to be moved so we can just leave it where it is.
                        mustInsert = false;
                    }
                }
            }

            // Use the requested add last index or location specified by the underlying view.
            if (insertIndex == AddLast)
                insertIndex = this.GetInsertIndex(collection, context);

            Control control = itemToAdd as Control;
            if (control != null) {
                // Clear any shared controls locally customizations that have any calculated values that were applied
                // so that the shared control's customizations system can properly calculate its initialize properties
                // when the applied shared control is added to its collection
                var sharedControls = DataVisitor.GetObjects(control,
                    p => p.IsCalculated)
                        .OfType<SharedControl>()
                        .ToArray();

                foreach (var sharedControl in sharedControls) {
                    sharedControl.Customizations.Clear();
                    sharedControl.SceneCustomizations.Clear();
                }

                // We just need to store the parent for when we remove the element, not when re-adding it
                if (mustInsert) {
                    control.LastParent = (ViewElement) collection.OwnerObject;
                    control.LastParentProperty = collection.OwnerProperty;
                }

                ViewHost host;
                if (sharedControls.Length > 0) {
                    host = ViewHost.GetViewHost(context.Root);
                    if (null != host)
                        ViewHost.Attach(control, host);

                    // Apply template scripts to shared controls (incuding scene components).
                    // This causes sharedcontrol.Customizations and SceneComponent.Customizations
                    // to be (re-)initialized.
                    Infragistics.Prototypes.Model.Views.Templates.Templates.ApplyTemplates(control, true);

                    if (null != host)
                        ViewHost.HostExtensionProperty.Reset(control);
                }

                if (mustInsert)
                    collection.Insert(insertIndex, control);

                if (context.ApplyEffects) {
                    double originalOpacity = control.Opacity;
                    // Ensure that the control is added and visible when the animation starts.
                    IAnimationInstance animationInstance = OperationAnimations.ApplyAdd(context, control, context.ApplyEffects ? this.Duration : 0, context.ApplyEffects ? this.StartTimeMilliseconds : 0, this.Easing, this);
                    return new AppliedAdd(this, target, this.CreateAddControlRollback(collection, control, animationInstance, originalOpacity), animationInstance, collection, itemToAdd, insertIndex);
                }

                // There is no easing for added controls (and there is no item animation registration), so this can happen immediately.
                return new AppliedAdd(this, target, this.CreateRollback(collection, control, insertIndex), null, collection, itemToAdd, insertIndex);
            }
            else {
                if (mustInsert)
                    collection.Insert(insertIndex, itemToAdd);

                if (context.ApplyEffects)
                    return new AppliedAdd(this, target, this.CreateAddItemRollback(collection, itemToAdd), null, collection, itemToAdd, insertIndex);

                // There is no easing for added controls (and there is no item animation registration), so this can happen immediately.
                return new AppliedAdd(this, target, this.CreateRollback(collection, itemToAdd, insertIndex), null, collection, itemToAdd, insertIndex);
            }
        }

        private RollbackAction CreateRollback(IDataCollection collection, object item, int indexHint) {
            DataContract.NotNull(collection, "collection");
            DataContract.NotNull(item, "item");

            return (RollbackContext context) => {
                // If the index hint is less than the current collection count and the item at the indexHint
                // is the same instance as the item we inserted, then the item didn't move & we can just remove
                // at that instance.
                bool indexHintStillValid = indexHint < collection.Count && collection[indexHint] == item;
                if (indexHintStillValid)
                    collection.RemoveAt(indexHint);
                else
                    collection.Remove(item);
            };
        }

        private RollbackAction CreateAddControlRollback(IDataCollection collection, Control control, IAnimationInstance animation, double originalOpacity) {
            return (rollbackContext) => {
                rollbackContext.Ended += (sender, e) => {
                    if (e.Completed) {
                        // This removes the rendered shared control from the stage (after the add effect ends).
                        control.Opacity = originalOpacity;
                        collection.Remove(control);
                    }
                };

                animation.Rollback(rollbackContext);
            };
        }

        private RollbackAction CreateAddItemRollback(IDataCollection collection, object item) {
            return (rollbackContext) => {
                collection.Remove(item);
                rollbackContext.NotifyEnded(true);
            };
        }

        // This method makes an effort to be more performant based on how we know certain things about the application of this operation.
        private void ReapplyAddElement(OperationContext context, ViewElement parent, ViewElement reusedItem, ViewElement originalItem) {
            // Get the list of operations to apply.
            IList<Operation> operations = new AddDifferenceWriter().CalculateDifferences(reusedItem, originalItem);

            // Scope the new element so that it's not visible to the application until we're done applying these differences.
            using (var elementBindScope = new ViewElementBindScope(reusedItem)) {
                var operationContext = context.CreateScopedOperationContext(elementBindScope, false);

                foreach (var operation in operations) {
                    operation.Perform(operationContext);
                    // Just ensure that any existing shared controls get hooked back up as expected (during add operations).
                    if (OperationType.Add == operation.OperationType) {
                        var element = reusedItem;
                        DataVisitor.Visit(element,
                            (source, property, value) => {
                                if (null != property && (property.IsCalculated || !property.IsCloneable)) {
                                    return VisitorAction.Skip;
                                }

                                Control control = value as Control;
                                if (null != control) {
                                    // If we find the original shared control in the reusedItem, use it's previous SC Customizations which
                                    // have been converted to the degenerate.  Move the reusedItem to the same container too.
                                    Control originalSharedControl = (Control) context.Resolve(parent, control.Id, false, false);
                                    if (null != originalSharedControl) {
                                        // Move control to correct container.
                                        IContainer destinationContainer = control.ParentContainer;
                                        if (destinationContainer != originalSharedControl.ParentContainer) {
                                            originalSharedControl.ParentContainer.Remove(originalSharedControl);
                                            int destinationIndex = destinationContainer.IndexOf(control);
                                            destinationContainer.Children.RemoveAt(destinationIndex);
                                            destinationContainer.Insert(destinationIndex, originalSharedControl);
                                        }

                                        ReapplyAddElement(context, parent, originalSharedControl, control);
                                    }
                                }

                                return VisitorAction.Continue;
                            });
                    }
                }
            }
        }

        private int GetInsertIndex(IDataCollection collection, OperationContext context) {
            int index = AddLast;

            if (!string.IsNullOrEmpty(this.Before)) {
                ViewElement beforeItem = context.Resolve(Before, false);
                if (beforeItem != null)
                    index = collection.IndexOf(beforeItem);
            }

            // For the 'add last' index get the count of the collection at the time we need it.
            if (index == AddLast)
                index = collection.Count;

            return index;
        }
        #endregion

        #region Nested Types

        private class AddDifferenceWriter : DifferenceWriter {

            public AddDifferenceWriter()
                : base(null, null, false) { }

            protected override object Copy(DataProperty property, object value) {
                return value;
            }
        }
        #endregion
    }
}
