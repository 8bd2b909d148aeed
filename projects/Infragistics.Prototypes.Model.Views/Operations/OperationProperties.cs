using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views.Operations
{
    #region Operation
    /// <summary>
    /// Provides member variables to support creation of operation instances.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract partial class Operation
        : global::Infragistics.Models.Data.DataObject,

            global::Infragistics.Prototypes.Model.Views.IViewValue
    {


        #region Properties

        /// <summary><see cref="Operation.Target"/></summary>
        private string _target;

        /// <summary><see cref="Operation.Rollbackable"/></summary>
        private bool _rollbackable;

        /// <summary><see cref="Operation.StartTimeMilliseconds"/></summary>
        private int _startTimeMilliseconds;

        /// <summary><see cref="Operation.Duration"/></summary>
        private int _duration;

        /// <summary><see cref="Operation.Easing"/></summary>
        private global::Infragistics.Prototypes.Model.Views.Animations.Easing _easing;

        /// <summary><see cref="Operation.ParentElement"/></summary>
        private global::Infragistics.Prototypes.Model.Views.ViewElement _parentElement;

        /// <summary><see cref="Operation.ParentProperty"/></summary>
        private global::Infragistics.Models.Data.DataProperty _parentProperty;

        /// <summary><see cref="Operation.Description"/></summary>
        private string _description;

        /// <summary><see cref="Operation.CanDefineDuration"/></summary>
        private bool _canDefineDuration;

        /// <summary><see cref="Operation.DependsOnIds"/></summary>
        private string[] _dependsOnIds;

        #endregion Properties

        #region DataTypeInstance

        /// <summary>
        /// Represents the DataTypeInstance for the <see cref="Operation"/> type.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance
            = new global::Infragistics.Models.Data.DataType(
                "Infragistics.Prototypes.Model.Views.Operations", // Schema Name
                "Operation", // type name without namespace.
                global::Infragistics.Models.Data.DataTypeKind.Class, // type kind
                /*protoName*/ typeof(Operation), // prototype Type Name
                typeof(global::Infragistics.Models.Data.DataObject), // base class
                null,
                global::Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported,
                LoadTypeMembers, // method to load members
                null
                );

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 11;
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
            collection.Add(RelativeBoundsExtensionProperty);
        }

        /// <summary>
        /// Returns the static (shared) DataType instance for the <see cref="Operation"/>
        /// type.
        /// </summary>
        public override global::Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion // DataTypeInstance

        #region DataProperty Fields

        /// <summary>
        /// Represents the '<see cref="Operation.Target"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty TargetProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "Target",
                typeof(string),
                string.Empty,
                global::Infragistics.Models.Data.DataPropertyFlags.None
                );

        /// <summary>
        /// Represents the '<see cref="Operation.Rollbackable"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty RollbackableProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "Rollbackable",
                typeof(bool),
                true,
                global::Infragistics.Models.Data.DataPropertyFlags.None
                );

        /// <summary>
        /// Represents the '<see cref="Operation.StartTimeMilliseconds"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty StartTimeMillisecondsProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "StartTimeMilliseconds",
                typeof(int),
                0,
                global::Infragistics.Models.Data.DataPropertyFlags.None
                );

        /// <summary>
        /// Represents the '<see cref="Operation.Duration"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty DurationProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "Duration",
                typeof(int),
                0,
                global::Infragistics.Models.Data.DataPropertyFlags.None
                );

        /// <summary>
        /// Represents the '<see cref="Operation.Easing"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty EasingProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "Easing",
                (global::Infragistics.Models.Data.DataType)global::Infragistics.Prototypes.Model.Views.Animations.EasingDataType.Instance,
                EasingFunctions.QuadraticInOut,
                global::Infragistics.Models.Data.DataPropertyFlags.None
                );

        /// <summary>
        /// Represents the '<see cref="Operation.ParentElement"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty ParentElementProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "ParentElement",
                typeof(global::Infragistics.Prototypes.Model.Views.ViewElement),
                null,
                global::Infragistics.Models.Data.DataPropertyFlags.Parent |
                    global::Infragistics.Models.Data.DataPropertyFlags.NotSetParent |
                    global::Infragistics.Models.Data.DataPropertyFlags.Hidden
                );

        /// <summary>
        /// Represents the '<see cref="Operation.ParentProperty"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty ParentPropertyProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "ParentProperty",
                typeof(global::Infragistics.Models.Data.DataProperty),
                null,
                global::Infragistics.Models.Data.DataPropertyFlags.None |
                    global::Infragistics.Models.Data.DataPropertyFlags.Parent
                );

        /// <summary>
        /// Represents the '<see cref="Operation.Description"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty DescriptionProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "Description",
                typeof(string),
                string.Empty,
                global::Infragistics.Models.Data.DataPropertyFlags.None |
                    global::Infragistics.Models.Data.DataPropertyFlags.NotSetParent
                );

        /// <summary>
        /// Represents the '<see cref="Operation.CanDefineDuration"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty CanDefineDurationProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "CanDefineDuration",
                typeof(bool),
                false,
                global::Infragistics.Models.Data.DataPropertyFlags.None |
                    global::Infragistics.Models.Data.DataPropertyFlags.NotSetParent
                );

        /// <summary>
        /// Represents the '<see cref="Operation.DependsOnIds"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty DependsOnIdsProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "DependsOnIds",
                typeof(string[]),
                null,
                global::Infragistics.Models.Data.DataPropertyFlags.None |
                    global::Infragistics.Models.Data.DataPropertyFlags.NotSetParent
                );

        /// <summary>
        /// Represents the '<see cref="Operation.RelativeBounds"/>' <see cref="DataProperty"/>.
        /// </summary>
        public static readonly global::Infragistics.Models.Data.DataProperty RelativeBoundsExtensionProperty
            = global::Infragistics.Models.Data.DataProperty.Create(
                DataTypeInstance,
                "RelativeBounds",
                (global::Infragistics.Models.Data.DataType)global::Infragistics.Prototypes.Model.Primitives.BoundsDataType.Instance,
                null,
                global::Infragistics.Models.Data.DataPropertyFlags.Extension
                );

        #endregion  // DataProperty Fields

        #region DataSerializer

        #region Public API




        #region Extension Property

        /// <summary>
        /// Gets the <see cref="Operation.RelativeBounds"/> <see cref="DataProperty"/> for the RelativeBounds by the specified key /> extension on the provided object/>.
        /// </summary>
        /// <param name="obj"><see cref="DataObject"/> on which the value is set/> or retrieved./></param>
        /// <returns><see cref="Bounds"/>/> or null./></returns>
        public static global::Infragistics.Prototypes.Model.Primitives.Bounds GetRelativeBounds(DataObject obj)
        {
            return (global::Infragistics.Prototypes.Model.Primitives.Bounds)RelativeBoundsExtensionProperty.GetValue(obj);
        }

        /// <summary>
        /// Sets the value for the <see cref="Operation.RelativeBounds"/> <see cref="DataProperty"/>.
        /// </summary>
        /// <param name="obj"><see cref="DataObject"/> on which the value is set.</param>
        /// <param name="value">Value to set for the <see cref="DataProperty"/>.</param>
        public static void SetRelativeBounds(DataObject obj, global::Infragistics.Prototypes.Model.Primitives.Bounds value)
        {
            RelativeBoundsExtensionProperty.SetValue(obj, value);
        }

        #endregion // Extension Property





        #endregion // Public API

        #endregion // DataSerializer

        #region WriteValues

        /// <summary>
        /// Used by the serializer to save the values for this instance.&lt;br/> 
        /// Subclasses must override to replace writer calls to <see cref="DataObject.WriteValues(IDataPropertyWriter)"/> with the base type
        /// of the called method. For example, if an <see cref="Operation"/> is being saved; <see cref="WriteValues(IDataPropertyWriter)"/> should call
        /// <see cref="DataObject.WriteValues(IDataPropertyWriter)"/> and not <see cref="Operation.WriteValues(IDataPropertyWriter)"/>.
        /// </summary>
        /// <param name="writer">Writer that receives the property values.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            
            writer.WriteString(TargetProperty, _target);
            
            writer.WriteBool(RollbackableProperty, _rollbackable);
            
            writer.WriteInt(StartTimeMillisecondsProperty, _startTimeMilliseconds);
            
            writer.WriteInt(DurationProperty, _duration);
            
            writer.WriteObject(EasingProperty, _easing);
            
            writer.WriteDataObject(ParentElementProperty, _parentElement);
            
            writer.WriteDataObject(ParentPropertyProperty, _parentProperty);
            
            writer.WriteString(DescriptionProperty, _description);
            
            writer.WriteBool(CanDefineDurationProperty, _canDefineDuration);
            
            writer.WriteArray(DependsOnIdsProperty, _dependsOnIds);


            base.WriteValues(writer);
        }
        #endregion // WriteValues

        #region GetValue
        /// <summary>
        /// Gets the value of a property of an object.
        /// </summary>
        /// <param name="prop">Property for which to get the value.</param>
        /// <returns>Value of the <paramref name="prop"/> for this object.</returns>
        /// <param name="createDefaultInstance">If true, then create an instance for subobject or collection properties which do not have a non-null value.</param>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    if (prop == TargetProperty) { return this.Target; }
                    if (prop == EasingProperty) { return this.Easing; }
                    break;
                case 8:
                    if (prop == DurationProperty) { return this.Duration; }
                    break;
                case 11:
                    if (prop == DescriptionProperty) { return this.Description; }
                    break;
                case 12:
                    if (prop == RollbackableProperty) { return this.Rollbackable; }
                    if (prop == DependsOnIdsProperty) { return this.DependsOnIds; }
                    break;
                case 13:
                    if (prop == ParentElementProperty) { return this.ParentElement; }
                    break;
                case 14:
                    if (prop == ParentPropertyProperty) { return this.ParentProperty; }
                    break;
                case 17:
                    if (prop == CanDefineDurationProperty) { return this.CanDefineDuration; }
                    break;
                case 21:
                    if (prop == StartTimeMillisecondsProperty) { return this.StartTimeMilliseconds; }
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region SetValue
        /// <summary>
        /// Sets the value of a specific property of an object.
        /// </summary>
        /// <param name="prop">Property to set.</param>
        /// <param name="value">Value to set.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 6:
                    if (prop == TargetProperty)
                    {
                        this.Target = (string)value;
                        return;
                    }
                    if (prop == EasingProperty)
                    {
                        this.Easing = (Easing)value;
                        return;
                    }
                    break;
                case 8:
                    if (prop == DurationProperty)
                    {
                        this.Duration = (int)value;
                        return;
                    }
                    break;
                case 11:
                    if (prop == DescriptionProperty)
                    {
                        this.Description = (string)value;
                        return;
                    }
                    break;
                case 12:
                    if (prop == RollbackableProperty)
                    {
                        this.Rollbackable = (bool)value;
                        return;
                    }
                    if (prop == DependsOnIdsProperty)
                    {
                        this.DependsOnIds = (string[])value;
                        return;
                    }
                    break;
                case 13:
                    if (prop == ParentElementProperty)
                    {
                        DataObjectImpl.ThrowCannotSetParentProperty("ParentElement");
                    }
                    break;
                case 14:
                    if (prop == ParentPropertyProperty)
                    {
                        DataObjectImpl.ThrowCannotSetParentPropertyProperty("ParentProperty");
                    }
                    break;
                case 17:
                    if (prop == CanDefineDurationProperty)
                    {
                        this.CanDefineDuration = (bool)value;
                        return;
                    }
                    break;
                case 21:
                    if (prop == StartTimeMillisecondsProperty)
                    {
                        this.StartTimeMilliseconds = (int)value;
                        return;
                    }
                    break;
            }

            base.SetValue(prop, value);
        }
        #endregion // SetValue

        #region Parenting
        /// <summary>
        /// Called when parent properties are being set, giving this object a chance to set its own parent properties.
        /// </summary>
        protected override void SetParent(DataObject parent, DataProperty property)
        {
            ViewElement parentAsViewElement = parent as ViewElement;
            if (parentAsViewElement != null)
            {
                if (this._parentElement == null)
                {
                    ViewElement currentValue = this._parentElement;
                    if (currentValue != parentAsViewElement)
                    {
                        DataObjectImpl.SetValue<ViewElement>(this, ParentElementProperty, parentAsViewElement, null, ref this._parentElement);
                    }

                    DataProperty currentValue_2 = this._parentProperty;
                    if (currentValue_2 != property)
                    {
                        DataObjectImpl.SetValue<DataProperty>(this, ParentPropertyProperty, property, null, ref this._parentProperty);
                    }

                }
                else
                {
                    DataObjectImpl.ThrowObjectAlreadyHasAParent("ParentElement");
                }
            }

            // call the base method
            base.SetParent(parent, property);
        }

        /// <summary>
        /// Called when the object being removed from the parent property.
        /// Subclasses must implement ISupportParenting.SetParent.
        /// </summary>
        protected override void UnsetParent(DataObject parent)
        {
            if (parent == this._parentElement)
            {
                ViewElement currentValue = this._parentElement;
                if (currentValue != null)
                {
                    DataObjectImpl.SetValue<ViewElement>(this, ParentElementProperty, null, null, ref this._parentElement);
                }

                DataProperty currentValue_2 = this._parentProperty;
                if (currentValue_2 != null)
                {
                    DataObjectImpl.SetValue<DataProperty>(this, ParentPropertyProperty, null, null, ref this._parentProperty);
                }

            }

            // call the base method
            base.UnsetParent(parent);
        }
        #endregion // Parenting

        #region Initialize
        private void Initialize()
        {
                    this.Target = string.Empty;
                    this.Rollbackable = true;
                    this.Easing = EasingFunctions.QuadraticInOut;
                    this.Description = string.Empty;


        }
        #endregion

        #region Instance members
        /// <summary>
        /// Gets/sets value for Target.
        /// Target object that this operation will affect.
        /// </summary>
        public string Target
        {
            get { return this._target; }
            set
            {
                if (this._target != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Target");
                    DataObjectImpl.SetValue<string>(this, TargetProperty, value, this.OnTargetPropertyChanged, ref this._target);
                }
            }
        }

        /// <summary>
        /// Gets/sets value for Rollbackable.
        /// Controls whether the behavior of the Operation can be rolled back.
        /// </summary>
        public bool Rollbackable
        {
            get { return this._rollbackable; }
            set
            {
                if (this._rollbackable != value)
                {
                    DataObjectImpl.SetValue<bool>(this, RollbackableProperty, value, null, ref this._rollbackable);
                }
            }
        }

        /// <summary>
        /// Gets/sets value for StartTimeMilliseconds.
        /// Milliseconds before operation starts.
        /// </summary>
        public int StartTimeMilliseconds
        {
            get { return this._startTimeMilliseconds; }
            set
            {
                if (this._startTimeMilliseconds != value)
                {
                    DataObjectImpl.SetValue<int>(this, StartTimeMillisecondsProperty, value, null, ref this._startTimeMilliseconds);
                }
            }
        }

        /// <summary>
        /// Gets/sets value for Duration.
        /// Length of time of the operation.
        /// </summary>
        public int Duration
        {
            get { return this._duration; }
            set
            {
                if (this._duration != value)
                {
                    DataObjectImpl.SetValue<int>(this, DurationProperty, value, null, ref this._duration);
                }
            }
        }

        /// <summary>
        /// Gets/sets value for Easing.
        /// Easing for this Operation. Includes user-defined easings.
        /// </summary>
        public Easing Easing
        {
            get { return this._easing; }
            set
            {
                if (this._easing != value)
                {
                    DataObjectImpl.SetValue<Easing>(this, EasingProperty, value, null, ref this._easing);
                }
            }
        }

        /// <summary>
        /// Gets value for ParentElement.
        /// View element containing the Operation, if applicable. ViewElement.Operations may include Operation instances that have a null ParentElement. Such operations do not participate in the hierarchic structure implied by ViewElement.Operations.
        /// </summary>
        public ViewElement ParentElement
        {
            get { return this._parentElement; }
        }

        /// <summary>
        /// Gets value for ParentProperty.
        /// Reference to the DataProperty that contains this object, if applicable.
        /// </summary>
        public DataProperty ParentProperty
        {
            get { return this._parentProperty; }
        }

        /// <summary>
        /// Gets/sets value for Description.
        /// Label for this Operation.
        /// </summary>
        public string Description
        {
            get { return this._description; }
            set
            {
                if (this._description != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Description");
                    DataObjectImpl.SetValue<string>(this, DescriptionProperty, value, null, ref this._description);
                }
            }
        }

        /// <summary>
        /// Gets/sets value for CanDefineDuration.
        /// Determines if the user interface supports defining the duration.
        /// </summary>
        public bool CanDefineDuration
        {
            get { return this._canDefineDuration; }
            set
            {
                if (this._canDefineDuration != value)
                {
                    DataObjectImpl.SetValue<bool>(this, CanDefineDurationProperty, value, null, ref this._canDefineDuration);
                }
            }
        }

        /// <summary>
        /// Gets/sets value for DependsOnIds.
        /// Dependent Object Ids.
        /// </summary>
        public string[] DependsOnIds
        {
            get { return this._dependsOnIds; }
            set
            {
                if (this._dependsOnIds != value)
                {
                    DataObjectImpl.SetValue<string[]>(this, DependsOnIdsProperty, value, null, ref this._dependsOnIds);
                }
            }
        }

        #endregion // Instance members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="Operation"/> class.
        /// </summary>
        public Operation()
        {
            this.Initialize();
            this.OnInitialized();
        }

        #endregion // Constructors
    }
    #endregion // Operation

    #region ChangeOperation
    /// <summary>
    /// Provides member variables to support creation of changeOperation instances.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract partial class ChangeOperation
        : global::Infragistics.Prototypes.Model.Views.Operations.Operation


    {

        #region DataTypeInstance

        /// <summary>
        /// Represents the DataTypeInstance for the <see cref="ChangeOperation"/> type.
        /// </summary>
        public static new readonly global::Infragistics.Models.Data.DataType DataTypeInstance
            = new global::Infragistics.Models.Data.DataType(
                "Infragistics.Prototypes.Model.Views.Operations", // Schema Name
                "ChangeOperation", // type name without namespace.
                global::Infragistics.Models.Data.DataTypeKind.Class, // type kind
                /*protoName*/ typeof(ChangeOperation), // prototype Type Name
                typeof(global::Infragistics.Prototypes.Model.Views.Operations.Operation), // base class
                null,
                global::Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported,
                null, // method to load members
                null
                );

        /// <summary>
        /// Returns the static (shared) DataType instance for the <see cref="ChangeOperation"/>
        /// type.
        /// </summary>
        public override global::Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion // DataTypeInstance

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ChangeOperation"/> class.
        /// </summary>
        public ChangeOperation()
        {
        }

        #endregion // Constructors
    }
    #endregion // ChangeOperation

}
