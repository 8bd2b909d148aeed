using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using WysDOM = Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Operations
{
    public abstract partial class Operation
        : global::Infragistics.Models.Data.DataObject,

            global::Infragistics.Prototypes.Model.Views.IViewValue
    {

        /// <summary>
        /// Indicates whether the operation is performed without applying the results to the View. Only valid in a context where a View object is known.
        /// </summary>
        public bool IsInvalid { get; set; }
        public bool IsTemplateInvalidOperation { get; set; }

        /// <summary>
        /// Gets the <see cref="IBindScopeRoot"/> instance that is the root of the <see cref="Data.BindScope"/> that contains this Operation. 
        /// </summary>
        public IBindScopeRoot BindScopeRoot
        {
            get
            {
                if (this.ParentElement == null)
                {
                    return null;
                }
                // The parent is returned directly when it is itself a root. Otherwise the search
                // continues from the parent. An unparented operation has no root.
                return this.ParentElement as IBindScopeRoot
                    ?? this.ParentElement.BindScopeRoot;
            }
        }

        /// <summary>
        /// Gets the <see cref="KeyFrame"/> instance that contains this Operation. 
        /// </summary>
        public virtual KeyFrame KeyFrame
        {
            // This is null when the parent is any ViewElement other than a KeyFrame, or when there
            // is no parent.
            get { return this.ParentElement as KeyFrame; }
        }

        /// <summary>
        /// Gets the sum of <see cref="Operation.StartTimeMilliseconds"/> and <see cref="Operation.Duration"/>.
        /// </summary>
        public int EndTimeMilliseconds
        {
            get
            {
                // This is a plain int sum, so very large values overflow without an error.
                return this.StartTimeMilliseconds + this.Duration;
            }
        }

        /// <summary>
        /// Set the initial Description to the ResourceManager string value that matches the type name of the Operation.
        /// </summary>
        private void OnInitialized()
        {
            // Runs after Initialize. When no resource matches the type name, Description stays
            // empty.
            string resourceValue = SR.ResourceManager.GetString(this.GetType().Name);
            if (!string.IsNullOrEmpty(resourceValue))
            {
                this.Description = resourceValue;
            }
        }

        /// <summary>
        /// Called to invalidate <see cref="DependsOnIds"/> when <see cref="Target"/> changes. Derived classes should override <see cref="UpdateDependsOnIds"/> to update IDs.
        /// </summary>
        /// <param name="arg1">Old value for the Target.</param>
        /// <param name="arg2">New value for the Target.</param>
        private void OnTargetPropertyChanged(string arg1, string arg2)
        {
            // Every Target assignment recomputes DependsOnIds, including the ones made in the
            // constructor and in UpdateTargets.
            this.UpdateDependsOnIds();
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating type of the operation.
        /// </summary>
        public abstract OperationType OperationType

        {
            get;
        }

        /// <summary>
        /// Accepts an <see cref="IOperationVisitor{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of argument passed to the visitor.</typeparam>
        /// <param name="visitor">Visitor to accept.</param>
        /// <param name="arg">Second argument to pass to <paramref name="visitor"/>.</param>
        public abstract void Visit<T>(IOperationVisitor<T> visitor, T arg);

        /// <summary>
        /// Returns a value indicating whether this Operation is equal to <paramref name="value"/> in
        /// value. Unlike <see cref="Equals(object)"/> that may treat reference types with value semantics as reference
        /// types (e.g. ViewElement), this method treats all types with value semantics, including each reference type inside
        /// each type, and recursively, as value types.
        /// </summary>
        /// <param name="value">Object to compare to this instance.</param>
        /// <returns>True if it is considered equal by value.</returns>
        public abstract bool Equals(IViewValue value);

        /// <summary>
        /// When overridden in a derived class, performs the operation. Implementers should perform the agreed upon
        /// <see cref="OperationContext.SupportsGetAbsolutePositions"/>, if possible, to support
        /// position and size relative to parent. Implementers should throw a <see cref="NotSupportedException"/> if
        /// properties needed by the operation are not supported by the <paramref name="context"/>. Implementers
        /// should throw an <see cref="ArgumentException"/> if the context is of a type expected by the operation
        /// (e.g. an operation cannot be applied between a WPF view and a UX view).
        /// </summary>
        /// <param name="context">Context to perform the operation on.</param>
        protected abstract IAppliedOperation Execute(OperationContext context);

        /// <summary>
        /// Applies the transformation into a clone of the <paramref name="view"/> and returns it.
        /// </summary>
        /// <param name="view">View to clone to apply operations to.</param>
        /// <param name="viewHostFactory">A sink to register the view for any dynamic updates or animations to the view.</param>
        /// <param name="operations">Operations to perform before getting the view.</param>
        /// <returns>Result of the view after applying the view.</returns>
        public static View GetViewAfterOperations(View view, Func<ViewHost> viewHostFactory, IEnumerable<Operation> operations)
        {
            // The copy is created through the data type, so it has the runtime type of the source
            // view. Only Content is carried over here; other view properties keep the defaults of
            // a new instance.
            View viewCopy = (View)view.GetDataType().CreateInstance();
            // The content is deep-cloned, and then the first layer is emptied. The operations
            // replayed below rebuild that layer from nothing. This throws if the content has no
            // layers.
            Content content = view.Content.Clone(true);
            content.Layers[0].Children.Clear();
            
            // Content must be attached before the host sees the view and before the context is
            // built, because both read it from viewCopy.
            viewCopy.Content = content;
                        
            // The factory is called once, only to register the copy. Its result is not kept. A
            // null factory skips registration.
            if (viewHostFactory != null)
                viewHostFactory().View = viewCopy;

            // One context serves every operation, so operations run in sequence order and each one
            // sees the results of the ones before it. A view that throws part way leaves the copy
            // partly applied, and nothing is returned.
            OperationContext firstOperationContext = OperationContext.CreateOperationContext(
                    viewCopy.BindScope, null, viewCopy, false);
            foreach (Operation o in operations)
                    o.PerformExecute(firstOperationContext);
            return viewCopy;
        }

        /// <summary>
        /// Gets the collection held by the value of <paramref name="property"/> on <paramref name="target"/>.
        /// </summary>
        /// <param name="target">Object holding the property.</param>
        /// <param name="property">Property whose value contains the collection.</param>
        /// <returns>The collection, or null if the property has no value.</returns>
        public static IDataCollection GetTargetCollection(DataObject target, DataProperty property)
        {
            // The property value must be a DataObject, or the cast throws. A null value returns
            // null instead of throwing.
            DataObject obj = (DataObject)property.GetValue(target);
            if (obj == null)
                return null;
            return GetTargetCollection(obj);
        }

        /// <summary>
        /// Returns the name of the operation.
        /// </summary>
        /// <returns>The name of the operation.</returns>
        public override string ToString()
        {
            return this.GetType().Name;
        }

        /// <summary>
        /// Replaces all internal targets according to the specified mapper.
        /// </summary>
        /// <param name="mapper">Mapper to use.</param>
        /// <remarks>
        /// This is useful for placing an animation in a differently named set of states.
        /// </remarks>
        public virtual void UpdateTargets(Func<string, string> mapper)
        {
            // The mapper receives the current Target, which may be empty. It must return a
            // non-null string, which the Target setter validates.
            this.Target = mapper(Target);
        }

        /// <summary>
        /// Resets the start time, easing and duration of the operation to their default values.
        /// </summary>
        public virtual void ClearAnimations()
        {
            this.StartTimeMilliseconds = 0;
            // The easing default is taken from the property definition, so it matches what
            // Initialize sets.
            this.Easing = (Easing)EasingProperty.GetDefaultValue(this);
            this.Duration = 0;
        }

        /// <summary>
        /// Any exception during conversion or cloning is swallowed. The caller sees only false,
        /// with newValue null and reused false.
        /// </summary>
        internal static bool TryGetValue(DataType valueType, object value, Control parentControl,
                                         OperationContext operationContext, ViewElement operationTarget,
                                         out bool reused, out object newValue)
        {
            try
            {
                string stringValue = value as string;
                // A string is parsed only when the target type has a serializer. Otherwise the
                // string passes through unchanged.
                if (stringValue != null && valueType.Serializer != null)
                {
                    newValue = valueType.Serializer.ObjectFromString(valueType, stringValue);
                    reused = false;
                    return true;
                }
                DataObject dataObject = value as DataObject;
                if (dataObject != null)
                {
                    newValue = CloneValue(dataObject, parentControl, operationContext, out reused);
                    return true;
                }
                newValue = value;
                reused = false;
                return true;
            }
            catch { }
            reused = false;
            newValue = null;
            return false;
        }

        internal static object[] GetValues(DataType valueType, DataCollection<object> items, Control parentControl,
                                    OperationContext operationContext, Data.IBindScope targetBindScope, out bool reusedInstances)
        {
            reusedInstances = false;
            object[] newValues = new object[items.Count];
            // On this path every item is cast to string. A non-string item throws
            // InvalidCastException, and a null item reaches the serializer as null.
            if (valueType != DataBuiltInTypes.Object && valueType.Serializer != null)
            {
                // The value type is an Enum or something we can convert from string, so return a 
                // possibly cast version of the string.
                for (int i = 0; i < items.Count; i++)
                    newValues[i] = valueType.Serializer.ObjectFromString(valueType, (string)items[i]);
                return newValues;
            }
            else
            {
                // The data type lookup is cached for runs of items of the same runtime type. For
                // example, three strings followed by an int cause two catalog lookups.
                Type lastType = null;
                DataType dataType = null;
                for (int i = 0; i < items.Count; i++)
                {
                    object item = items[i];
                    if (item == null)
                    {
                        newValues[i] = null;
                        continue;
                    }
                    // Look for DataObject instances... they need to be cloned.
                    DataObject valueDataObject = item as DataObject;
                    // DataObject items are cloned, or reused from the context cache. If any single
                    // item was reused, reusedInstances becomes true.
                    if (valueDataObject != null)
                    {
                        bool reusedLocal;
                        newValues[i] = CloneValue(valueDataObject, parentControl, operationContext, out reusedLocal);
                        if (reusedLocal)
                            reusedInstances = true;
                        continue;
                    }
                    if (lastType != item.GetType())
                    {
                        lastType = item.GetType();
                        dataType = DataTypeCatalog.GetDataType(lastType);
                    }
                    // An item whose type has no serializer is kept as it is.
                    if (dataType.Serializer != null)
                        newValues[i] = dataType.Serializer.ObjectFromString(dataType, dataType.Serializer.ObjectToString(dataType, item));
                    else
                        newValues[i] = item;
                }
            }
            return newValues;
        }

        /// <summary>
        /// Another name for <see cref="PerformExecute"/>.
        /// </summary>
        internal IAppliedOperation Perform(OperationContext context)
        {
            return this.PerformExecute(context);
        }

        /// <summary>
        /// Execute must be called through here so the view knows an operation is running.
        /// </summary>
        internal IAppliedOperation PerformExecute(OperationContext context)
        {
            bool oldIsIgnoreVisibilityChanged = false;
            View view = context.View;
            if (!context.IsExternalOperation && view != null)
            {
                // The previous flag value is saved and then restored in finally, not cleared. A
                // nested call therefore leaves the outer caller's flag set. External operations
                // and contexts without a view never touch the flag.
                oldIsIgnoreVisibilityChanged = view.IsApplyingOperation;
                view.IsApplyingOperation = !context.TrackOperation;
            }
            try
            {
                return this.Execute(context);
            }
            finally
            {
                if (!context.IsExternalOperation && view != null)
                {
                    view.IsApplyingOperation = oldIsIgnoreVisibilityChanged;
                }
            }
        }

        #region Protected static

        /// <summary>
        /// Gets a value indicating whether two items are the same, considering references to be equal to ViewElement instances 
        /// with the same ID property (or null for no ID).
        /// </summary>
        /// <param name="itemA">First item to compare.</param>
        /// <param name="itemB">Second item to compare.</param>
        /// <returns>True if the items are the same including ViewElement instances with the same ID</returns>
        protected static bool SameItem(object itemA, object itemB)
        {
            // Equal references, including two nulls, match before any type check.
            if (itemA == itemB)
                return true;
            if (itemA == null || itemB == null)
                return false;
            // Items of different runtime types never match, even when they are related by
            // inheritance.
            if (itemA.GetType() != itemB.GetType())
                return false;
            ViewElement element = itemB as ViewElement;
            // ViewElements are compared by Id only. Two different elements with the same Id, or
            // both with a null Id, count as the same.
            if (element != null)
                return ((ViewElement)itemA).Id == element.Id;
            IViewValue itemBValue = itemB as IViewValue;
            // Types that are neither ViewElement nor IViewValue never match unless they are the
            // same reference.
            return itemBValue != null && ((IViewValue)itemA).Equals(itemBValue);
        }

        protected static IDataCollection GetTargetCollection(DataObject obj)
        {
             // Checks run in priority order. An object that is a collection is used as-is, even if
             // it is also Content or a container. Anything else throws ArgumentException.
             if (obj is IDataCollection)
                return (IDataCollection)obj;
            if (obj is Content)
                return ((Content)obj).Layers;
            IContainer container = obj as IContainer;
            if (container != null)
                return container.Children;
            throw new ArgumentException(SR.OperationNotAValidCollectionTarget);
        }

        protected static DataObject CloneValue(DataObject dataObject, OperationContext operationContext)
        {
            return operationContext.CloneValue<DataObject>(dataObject);
        }

        #endregion Protected static

        #region Protected

        /// <summary>
        /// Override to update the <see cref="Operation.DependsOnIds"/> as appropriate. If <see cref="Operation.DependsOnIds"/> will be set,
        /// the value of <see cref="Operation.GetDependsOnIds"/> should also be modified as appropriate.
        /// </summary>
        protected virtual void UpdateDependsOnIds()
        {
            var resultIds = new List<string>();

            // For each collection of IDs from each target that could be targeted by this operation
            foreach (var relatedIdCollection in this.GetDependsOnIds())
            {
                // for each relatedId at the last level which can be set.
                for (string currentId = relatedIdCollection; !String.IsNullOrEmpty(currentId); )
                {
                    // If the ID itself is part of the dependency
                    resultIds.Add(currentId);

                    // Add all targeted parent IDs (of the form imt1-pct2)
                    string name1, name2;
                    ObjectReference.Split(currentId, out name1, out name2);
                    if (!string.IsNullOrEmpty(name1))
                    {
                        resultIds.Add(name2);
                    }
                    currentId = name1;
                }
            }

            // A new array is assigned every time, so a change notification fires even when the
            // contents are equal.
            this.DependsOnIds = resultIds.ToArray();
        }

        /// <summary>
        /// Should be overridden to return an array of IDs representing which <see cref="ViewElement"/> instances that
        /// might be targeted.
        /// If there is any hierarchy like possibility, implement <see cref="UpdateDependsOnIds"/> as appropriate.
        /// </summary>
        /// <returns>IDs of the elements this operation depends on.</returns>
        protected virtual string[] GetDependsOnIds()
        {
            // By default only Target is returned. An empty Target gives an empty DependsOnIds.
            return new string[] { this.Target };
        }


        #endregion Protected

        #region Private
        /// <summary>
        /// A cache hit returns the existing instance. On a miss, a fresh clone is made. In both
        /// cases, relative bounds from the original are re-applied afterwards.
        /// </summary>
        private static DataObject CloneValue(DataObject dataObject, Control parentControl,
            OperationContext operationContext, out bool reused)
        {
            DataObject result = null;
            if (operationContext.IsCacheEnabled)
            {
                result = operationContext.GetCachedObject<DataObject>(dataObject);
            }

            if (result != null)
            {
                ViewElement viewElement = result as ViewElement;

                // A cached ViewElement without an Id takes the original's Id, so that Id-based
                // matching in SameItem still finds it. This assumes the original is also a
                // ViewElement.
                if (viewElement != null && string.IsNullOrEmpty(viewElement.Id))
                {
                    ViewElement originalMember = (ViewElement)dataObject;

                    viewElement.Id = originalMember.Id;
                }

                reused = true;
            }
            else
            {
                reused = false;
                result = CloneValue(dataObject, operationContext);
            }

            // The bounds on the result are reset first, so a reused instance does not keep bounds
            // computed for an earlier parent.
            if (GetRelativeBounds(dataObject) != null && operationContext.SupportsGetAbsolutePositions)
            {
                // Setting up default position of target minus original position, creating a static extension property on the
                // newly cloned object.
                RelativeBoundsExtensionProperty.Reset(result);
                ApplyRelativeBounds(result, parentControl, dataObject, operationContext);
            }
            return result;
        }

        /// <summary>
        /// Applies a change on the bounds of the destination object, if there is a RelativeBounds extension property and
        /// the current operation context supports it, to apply the changes relative to parent object.
        /// </summary>
        /// <param name="newDataObject">Unparented result object.</param>
        /// <param name="parentControl">Parent control whose position the bounds are relative to.</param>
        /// <param name="originalDataObject">Original object holding the RelativeBounds extension property.</param>
        /// <param name="operationContext">Context to get the new bounds relative to.</param>
        private static void ApplyRelativeBounds(DataObject newDataObject, Control parentControl,
            DataObject originalDataObject, OperationContext operationContext)
        {
            // The caller in this file checks this flag before calling, so this throw guards only
            // against other callers.
            if (!operationContext.SupportsGetAbsolutePositions)
            {
                throw new NotSupportedException(EX.RelativePositionsAreNotSupportedOperationContextCannotResolveAbsolutePosition);
            }
            // Applies the delta between the target position and its parent's position at the time, with the parenbt's position given in this context.
            Bounds originalRelativeBounds = GetRelativeBounds(originalDataObject);
            if (originalRelativeBounds != null)
            {
                System.Windows.Point targetPosition = operationContext.GetTargetControlAbsolutePosition();
                System.Windows.Point parentPosition = operationContext.GetAbsolutePosition(parentControl);
                // The stored relative bounds are moved by the target's offset from the parent. For
                // example, a target at (150,80) and a parent at (100,50) move the bounds by
                // (50,30). Fractions are truncated toward zero, so 10.9 becomes 10.
                BoundsHelper.SetBounds(newDataObject, originalRelativeBounds.Move((int)(targetPosition.X - parentPosition.X), (int)(targetPosition.Y - parentPosition.Y)));
            }
        }

        #endregion // Private
    }
}
