using System;
using System.CodeDom.Compiler;
using System.Text;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Operations
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class Operation : DataObject, IViewValue
    {
        private string _target;
        private bool _rollbackable;
        private int _startTimeMilliseconds;
        private int _duration;
        private Easing _easing;
        private ViewElement _parentElement;
        private DataProperty _parentProperty;
        private string _description;
        private bool _canDefineDuration;
        private string[] _dependsOnIds;

        /// <summary>
        /// Gets the type of the operation.
        /// </summary>
        /// <value>The type of the operation.
        /// 
        /// </value>
        public abstract OperationType OperationType { get; }

        /// <summary>
        /// Accepts the specified operation visitor.
        /// </summary>
        /// <typeparam name="T">The type of the visitor argument.</typeparam>
        /// <param name="visitor">The visitor.</param>
        /// <param name="arg">The visitor argument.</param>
        public abstract void Visit<T>(IOperationVisitor<T> visitor, T arg);

        /// <summary>
        /// Gets or sets a value indicating whether this operation is invalid.
        /// </summary>
        public bool IsInvalid { get; set; }

        public bool IsTemplateInvalidOperation { get; set; }

        /// <summary>
        /// Gets the bind scope root to which this operation belongs.
        /// </summary>
        /// <value>The bind scope root.</value>
        public IBindScopeRoot BindScopeRoot
        {
            get
            {
                if (ParentElement == null)
                    return null;
                return ParentElement as IBindScopeRoot ?? ParentElement.GetBindScopeRoot(false);
            }
        }

        /// <summary>
        /// Gets the key frame to which this operation belongs.
        /// </summary>
        public virtual KeyFrame KeyFrame
        {
            get { return ParentElement as KeyFrame; }
        }

        /// <summary>
        /// Gets the time at which the animation ends.
        /// </summary>
        /// <value>The end time milliseconds.
        /// 
        /// </value>
        public int EndTimeMilliseconds
        {
            get { return StartTimeMilliseconds + Duration; }
        }

        /// <summary>
        /// Gets the target collection.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="property">The property.</param>
        /// <returns>The target collection.</returns>
        public static IDataCollection GetTargetCollection(DataObject target, DataProperty property)
        {
            var obj = (DataObject)property.GetValue(target);
            if (obj == null)
                return null;
            return GetTargetCollection(obj);
        }

        #region Object Overrides

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return GetType().Name;
        }

        #endregion  // Object Overrides

        /// <summary>
        /// Clears any animation information.
        /// </summary>
        public virtual void ClearAnimations()
        {
            this.StartTimeMilliseconds = 0;
            this.Easing = (Easing)EasingProperty.GetDefaultValue(this);
            this.Duration = 0;
        }

        /// <summary>
        /// Returns the Ids that this operation is dependant upon.
        /// </summary>
        public virtual string[] GetQualifiedDependsOnIds()
        {
            return new[] { Target };
        }

        internal static bool TryGetValue(DataType valueType, object value, Control parentControl, OperationContext operationContext,
            ViewElement operationTarget, out bool reused, out object newValue)
        {
            try
            {
                if (valueType.IsImmutable)
                {
                    newValue = value;
                    reused = false;
                    return true;
                }

                var stringValue = value as string;
                if (stringValue != null && valueType.Serializer != null)
                {
                    newValue = valueType.Serializer.ObjectFromString(valueType, stringValue);
                    reused = false;
                    return true;
                }

                var dataObject = value as DataObject;
                if (dataObject != null)
                {
                    newValue = CloneValue(dataObject, parentControl, operationContext, out reused);
                    return true;
                }

                newValue = value;
                reused = false;
                return true;
            }
            catch
            {
                reused = false;
                newValue = null;
                return false;
            }
        }

        internal static object[] GetValues(DataType valueType, DataCollection<object> items, Control parentControl,
            OperationContext operationContext, IBindScope targetBindScope, out bool reusedInstances)
        {
            reusedInstances = false;

            var newValues = new object[items.Count];

            int i;

            // Check if we can use the serializer directly
            if (valueType != DataBuiltInTypes.Object && valueType.Serializer != null)
            {
                for (i = 0; i < items.Count; i++)
                    newValues[i] = valueType.Serializer.ObjectFromString(valueType, (string)items[i]);
                return newValues;
            }

            Type lastType = null;
            DataType newDataType = null;

            for (i = 0; i < items.Count; i++)
            {
                var oldValue = items[i];

                if (oldValue == null)
                {
                    newValues[i] = null;
                    continue;
                }

                var dataObject = oldValue as DataObject;
                if (dataObject != null)
                {
                    bool reuse;
                    newValues[i] = CloneValue(dataObject, parentControl, operationContext, out reuse);
                    if (reuse)
                        reusedInstances = true;
                    continue;
                }

                if (lastType != oldValue.GetType())
                {
                    lastType = oldValue.GetType();
                    newDataType = DataTypeCatalog.GetDataType(lastType);
                }

                if (newDataType.Serializer != null)
                    newValues[i] = newDataType.Serializer.ObjectFromString(newDataType, newDataType.Serializer.ObjectToString(newDataType, oldValue));
                else
                    newValues[i] = oldValue;
            }

            return newValues;
        }

        internal IAppliedOperation Perform(OperationContext context)
        {
            DataContract.NotNull(context, "context");

            var isApplyingOperation = false;
            var view = context.View;
            if (view != null)
            {
                isApplyingOperation = view.IsApplyingOperation;
                view.IsApplyingOperation = !context.TrackOperation;
            }

            try
            {
                return Execute(context);
            }
            finally
            {
                if (view != null)
                    view.IsApplyingOperation = isApplyingOperation;
            }
        }

        /// <summary>
        /// Executes the operation and returns an undo operation.
        /// </summary>
        /// <param name="context">The operation context.</param>
        /// <returns>The undo operation.
        /// 
        /// </returns>
        protected abstract IAppliedOperation Execute(OperationContext context);

        #region Base class overrides

        #region IEquatable<IViewValue> Members

        /// <summary>
        /// Determines whether the specified object is equal to the current view value.
        /// </summary>
        /// <param name="value">The view value to compare.</param>
        /// <returns>True if equal; otherwise false.
        /// 
        /// </returns>
        public abstract bool Equals(IViewValue value);

        #endregion

        protected static bool SameItem(object itemA, object itemB)
        {
            if (itemA == itemB)
                return true;

            if (itemA == null || itemB == null)
                return false;

            if (itemA.GetType() != itemB.GetType())
                return false;

            // In case we have an unsaved/unresolved model we compare the 
            // the ids
            var obj1 = itemB as ViewElement;
            if (obj1 != null)
                return ((ViewElement)itemA).Id == obj1.Id;

            var viewValue = itemB as IViewValue;
            return viewValue != null && ((IViewValue)itemA).Equals(viewValue);
        }

        #endregion  // Base class overrides


        /// <summary>
        /// Gets a target data collection for the specified data object.
        /// </summary>
        /// <param name="obj">The data object.</param>
        /// <returns>The target collection.</returns>
        /// <exception cref="ArgumentException">The specified object is not a valid collection target.</exception>
        protected static IDataCollection GetTargetCollection(DataObject obj)
        {
            var dataCollection = obj as IDataCollection;
            if (dataCollection != null)
                return dataCollection;

            var content = obj as Content;
            if (content != null)
                return content.Layers;

            var container = obj as IContainer;
            if (container != null)
                return container.Children;

            throw new ArgumentException(SR.OperationNotAValidCollectionTarget);
        }

        /// <summary>
        /// Clones a data object if it is not in the cache.
        /// </summary>
        protected static DataObject CloneValue(DataObject dataObject, OperationContext operationContext)
        {
            return operationContext.CloneValue(dataObject);
        }

        /// <summary>
        /// Updates the dependent ids.
        /// </summary>
        protected virtual void UpdateDependsOnIds()
        {
            this.DependsOnIds = this.GetQualifiedDependsOnIds();
        }

        /// <summary>
        /// Clones a data object if it is not in the cache.
        /// </summary>
        private static DataObject CloneValue(DataObject dataObject, Control parentControl, OperationContext operationContext, out bool reused)
        {
            DataObject newValue = null;

            if (operationContext.IsCacheEnabled)
                newValue = operationContext.GetCachedObject(dataObject);

            if (newValue != null)
            {
                var viewElement = newValue as ViewElement;
                if (viewElement != null && string.IsNullOrEmpty(viewElement.Id))
                {
                    var originalElement = (ViewElement)dataObject;
                    viewElement.Id = originalElement.Id;
                }

                reused = true;
            }
            else
            {
                reused = false;
                newValue = CloneValue(dataObject, operationContext);
            }

            return newValue;
        }

        private void OnInitialized()
        {
            var description = SR.ResourceManager.GetString(GetType().Name);
            if (!string.IsNullOrEmpty(description))
                Description = description;
        }

        private void OnTargetPropertyChanged(string arg1, string arg2)
        {
            UpdateDependsOnIds();
        }
       
        
        


        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public Operation()
        {
            Initialize();

            OnInitialized();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 10;
            collection.Add(TargetProperty);
            collection.Add(RollbackableProperty);
            collection.Add(StartTimeMillisecondsProperty);
            collection.Add(DurationProperty);
            collection.Add(EasingProperty);
            collection.Add(ParentElementProperty);
            collection.Add(ParentPropertyProperty);
            collection.Add(DescriptionProperty);
            collection.Add(CanDefineDurationProperty);
            collection.Add(DependsOnIdsProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TargetProperty, this._target);
            writer.WriteBool(RollbackableProperty, this._rollbackable);
            writer.WriteInt(StartTimeMillisecondsProperty, this._startTimeMilliseconds);
            writer.WriteInt(DurationProperty, this._duration);
            writer.WriteObject(EasingProperty, (object)this._easing);
            writer.WriteDataObject(ParentElementProperty, this._parentElement);
            writer.WriteDataObject(ParentPropertyProperty, this._parentProperty);
            writer.WriteString(DescriptionProperty, this._description);
            writer.WriteBool(CanDefineDurationProperty, this._canDefineDuration);
            writer.WriteArray(DependsOnIdsProperty, this._dependsOnIds);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    if (object.ReferenceEquals(prop, TargetProperty))
                        return (object)this.Target;
                    if (object.ReferenceEquals(prop, EasingProperty))
                        return (object)this.Easing;
                    break;
                case 8:
                    if (object.ReferenceEquals(prop, DurationProperty))
                        return (object)this.Duration;
                    break;
                case 11:
                    if (object.ReferenceEquals(prop, DescriptionProperty))
                        return (object)this.Description;
                    break;
                case 12:
                    if (object.ReferenceEquals(prop, RollbackableProperty))
                        return (object)this.Rollbackable;
                    if (object.ReferenceEquals(prop, DependsOnIdsProperty))
                        return (object)this.DependsOnIds;
                    break;
                case 13:
                    if (object.ReferenceEquals(prop, ParentElementProperty))
                        return (object)this.ParentElement;
                    break;
                case 14:
                    if (object.ReferenceEquals(prop, ParentPropertyProperty))
                        return (object)this.ParentProperty;
                    break;
                case 17:
                    if (object.ReferenceEquals(prop, CanDefineDurationProperty))
                        return (object)this.CanDefineDuration;
                    break;
                case 21:
                    if (object.ReferenceEquals(prop, StartTimeMillisecondsProperty))
                        return (object)this.StartTimeMilliseconds;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    if (object.ReferenceEquals(prop, TargetProperty))
                    {
                        this.Target = (string)value;
                        return;
                    }
                    if (object.ReferenceEquals(prop, EasingProperty))
                    {
                        this.Easing = (Easing)value;
                        return;
                    }
                    break;
                case 8:
                    if (object.ReferenceEquals(prop, DurationProperty))
                    {
                        this.Duration = (int)value;
                        return;
                    }
                    break;
                case 11:
                    if (object.ReferenceEquals(prop, DescriptionProperty))
                    {
                        this.Description = (string)value;
                        return;
                    }
                    break;
                case 12:
                    if (object.ReferenceEquals(prop, RollbackableProperty))
                    {
                        this.Rollbackable = (bool)value;
                        return;
                    }
                    if (object.ReferenceEquals(prop, DependsOnIdsProperty))
                    {
                        this.DependsOnIds = (string[])value;
                        return;
                    }
                    break;
                case 13:
                    if (object.ReferenceEquals(prop, ParentElementProperty))
                        DataObjectImpl.ThrowCannotSetParentProperty("ParentElement");
                    break;
                case 14:
                    if (object.ReferenceEquals(prop, ParentPropertyProperty))
                        DataObjectImpl.ThrowCannotSetParentPropertyProperty("ParentProperty");
                    break;
                case 17:
                    if (object.ReferenceEquals(prop, CanDefineDurationProperty))
                    {
                        this.CanDefineDuration = (bool)value;
                        return;
                    }
                    break;
                case 21:
                    if (object.ReferenceEquals(prop, StartTimeMillisecondsProperty))
                    {
                        this.StartTimeMilliseconds = (int)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        protected override void SetParent(DataObject parent, DataProperty property)
        {
            ViewElement parentElement = parent as ViewElement;
            if (parentElement != null)
            {
                if (_parentElement == null)
                {
                    if (!object.ReferenceEquals(this._parentElement, parentElement))
                        DataObjectImpl.SetValue<ViewElement>(this, ParentElementProperty, parentElement, null, ref this._parentElement);

                    if (!object.ReferenceEquals(this._parentProperty, property))
                        DataObjectImpl.SetValue<DataProperty>(this, ParentPropertyProperty, property, null, ref this._parentProperty);
                }
                else
                    DataObjectImpl.ThrowObjectAlreadyHasAParent("ParentElement");
            }
            base.SetParent(parent, property);
        }

        protected override void UnsetParent(DataObject parent)
        {
            if (object.ReferenceEquals(parent, this._parentElement))
            {
                if (this._parentElement != null)
                    DataObjectImpl.SetValue<ViewElement>(this, ParentElementProperty, null, null, ref this._parentElement);
                if (this._parentProperty != null)
                    DataObjectImpl.SetValue<DataProperty>(this, ParentPropertyProperty, null, null, ref this._parentProperty);
            }
            base.UnsetParent(parent);
        }

        private void Initialize()
        {
            this.Target = string.Empty;
            this.Rollbackable = true;
            this.Easing = EasingFunctions.QuadraticInOut;
            this.Description = string.Empty;
        }

        /// <summary>
        /// Gets or sets the identifier of the operation target.
        /// </summary>
        public string Target
        {
            get { return _target; }
            set
            {
                if (_target != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Target");
                    DataObjectImpl.SetValue<string>(this, TargetProperty, value, OnTargetPropertyChanged, ref _target);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the operation can be rolled back.
        /// </summary>
        public bool Rollbackable
        {
            get { return _rollbackable; }
            set
            {
                if (_rollbackable != value)
                    DataObjectImpl.SetValue<bool>(this, RollbackableProperty, value, null, ref _rollbackable);
            }
        }

        /// <summary>
        /// Gets or sets the time at which the animation starts.
        /// </summary>
        public int StartTimeMilliseconds
        {
            get { return _startTimeMilliseconds; }
            set
            {
                if (_startTimeMilliseconds != value)
                    DataObjectImpl.SetValue<int>(this, StartTimeMillisecondsProperty, value, null, ref _startTimeMilliseconds);
            }
        }

        /// <summary>
        /// Gets or sets the duration of the animation.
        /// </summary>
        public int Duration
        {
            get { return _duration; }
            set
            {
                if (_duration != value)
                    DataObjectImpl.SetValue<int>(this, DurationProperty, value, null, ref _duration);
            }
        }

        /// <summary>
        /// Gets or sets the easing of the animation.
        /// </summary>
        public Easing Easing
        {
            get { return _easing; }
            set
            {
                if (!object.ReferenceEquals(_easing, value))
                    DataObjectImpl.SetValue<Easing>(this, EasingProperty, value, null, ref _easing);
            }
        }

        /// <summary>
        /// Gets the parent element of the operation.
        /// </summary>
        public ViewElement ParentElement
        {
            get { return _parentElement; }
        }

        /// <summary>
        /// Gets the property of the parent element which holds the operation.
        /// </summary>
        public DataProperty ParentProperty
        {
            get { return _parentProperty; }
        }

        /// <summary>
        /// Gets or sets the description of the operation.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Description");
                    DataObjectImpl.SetValue<string>(this, DescriptionProperty, value, null, ref _description);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a duration can be defined for the operation.
        /// </summary>
        public bool CanDefineDuration
        {
            get { return _canDefineDuration; }
            set
            {
                if (_canDefineDuration != value)
                    DataObjectImpl.SetValue<bool>(this, CanDefineDurationProperty, value, null, ref _canDefineDuration);
            }
        }

        /// <summary>
        /// Gets or sets the ids that this operation depends on.
        /// </summary>
        public string[] DependsOnIds
        {
            get { return _dependsOnIds; }
            set
            {
                if (_dependsOnIds != value)
                    DataObjectImpl.SetValue<string[]>(this, DependsOnIdsProperty, value, null, ref _dependsOnIds);
            }
        }

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Operations", "Operation", (DataTypeKind)1,
            typeof(Operation), typeof(DataObject), (Type[])null,
            DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, (DataSerializer)null);

        public static readonly DataProperty TargetProperty = DataProperty.Create(DataTypeInstance, "Target", typeof(string), string.Empty, (DataPropertyFlags)0);

        public static readonly DataProperty RollbackableProperty = DataProperty.Create(DataTypeInstance, "Rollbackable", typeof(bool), true, (DataPropertyFlags)0);

        public static readonly DataProperty StartTimeMillisecondsProperty = DataProperty.Create(DataTypeInstance, "StartTimeMilliseconds", typeof(int), 0, (DataPropertyFlags)0);

        public static readonly DataProperty DurationProperty = DataProperty.Create(DataTypeInstance, "Duration", typeof(int), 0, (DataPropertyFlags)0);

        public static readonly DataProperty EasingProperty = DataProperty.Create(DataTypeInstance, "Easing", EasingDataType.Instance, EasingFunctions.QuadraticInOut, (DataPropertyFlags)0);

        public static readonly DataProperty ParentElementProperty = DataProperty.Create(DataTypeInstance, "ParentElement", typeof(ViewElement), null, (DataPropertyFlags)74);

        public static readonly DataProperty ParentPropertyProperty = DataProperty.Create(DataTypeInstance, "ParentProperty", typeof(DataProperty), null, (DataPropertyFlags)130);

        public static readonly DataProperty DescriptionProperty = DataProperty.Create(DataTypeInstance, "Description", typeof(string), string.Empty, (DataPropertyFlags)520);

        public static readonly DataProperty CanDefineDurationProperty = DataProperty.Create(DataTypeInstance, "CanDefineDuration", typeof(bool), false, (DataPropertyFlags)520);

        public static readonly DataProperty DependsOnIdsProperty = DataProperty.Create(DataTypeInstance, "DependsOnIds", typeof(string[]), null, (DataPropertyFlags)520);
    }

}
