using Infragistics.Models.Data.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Views.Animations;

namespace Infragistics.Prototypes.Model.Views.Operations
{
    // <summary>
    // Represents a Set operation.
    // </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Set : ChangeOperation, IPropertyChangeOperation
    {
        // <summary>
        // The value being parsed (deserialized)
        // </summary>
        private Object _parsedValue;

        // <summary>
        // DataType of the Set type.
        // </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Operations", "Set", DataTypeKind.CompositeType, typeof(Set), typeof(ChangeOperation), null, (t) => new Set(), LoadTypeMembers);
        // <summary>
        // Property for Property.
        // </summary>
        public static readonly DataProperty PropertyProperty = DataProperty.Create(DataTypeInstance, "Property", typeof(DataProperty));
        // <summary>
        // Property for Value.
        // </summary>
        public static readonly DataProperty ValueProperty = DataProperty.Create(DataTypeInstance, "Value", typeof(Object));


        // <summary>
        // The underlying backing memeber for the Property property.
        // </summary>
        private DataProperty _property;
        // <summary>
        // The underlying backing memeber for the Value property.
        // </summary>
        private Object _value;

        /// <summary>
        /// Gets the Kind of the Operation. (inherited from Operation)
        /// </summary>
        /// <value>The Op Kind.</value>
        [SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods")]
        public override OperationType OperationType
        {
            // Fixed kind, so visitors and other code can branch on Set without a type test.
            get { return OperationType.Set; }
        }

        public override void Visit<T>(IOperationVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }

        public override string ToString()
        {
            return SR.OperationSetProperty(this.Property.Name, this.Target); 
        }

        public override bool Equals(IViewValue value)
        {
            Set other = value as Set;
            // Target and Property are compared with ==, while Value goes through
            // Operation.SameItem, so separately built values can still count as equal.
            return other != null &&
                other.Target == Target &&
                other.Property == Property &&
                Operation.SameItem(other.Value, Value);
        }

        /// <summary>
        /// Sets the value for the operation.
        /// </summary>
        /// <param name="value">Value must be parsable to the Property type or a DataObject.</param>
        public void SetValue(Object value)
        {
            _parsedValue = value;
            Value = this.GetValueToSerialize(value);
            // Assigning Value runs OnValuePropertyChanged, which clears the cache and may refill
            // it by parsing the serialized form. Re-setting it keeps the exact object the caller
            // passed.
            _parsedValue = value;  // Re-set the parsed value in case the serialized value changed it
        }

        /// <summary>
        /// Gets the parsed (deserialized) value.
        /// </summary>
        public Object GetValue()
        {
            // Property must be set first, because parsing depends on Property.Type.
            if (this.Property == null)
                throw new InvalidOperationException("Property must be defined before trying to get the parsed value");

            // A null cache with a non-null Value means the value has not been parsed yet. A null
            // Value always yields null.
            if (_parsedValue == null && Value != null) // We might not have parsed it
            {
                var valueType = this.Property.Type;
                var stringValue = this.Value as string;
                if (stringValue != null)
                {
                    // Strings go through the property type's serializer when it has one. Otherwise
                    // the raw string is the parsed value.
                    if (valueType.Serializer != null)
                        _parsedValue = valueType.Serializer.ObjectFromString(valueType, stringValue);
                    else
                        _parsedValue = stringValue;
                }
                else
                {
                    var dobValue = this.Value as DataObject;
                    if (dobValue != null)
                    {
                        _parsedValue = dobValue;
                    }
                    else
                    {
                        // A stored value that is neither a string nor a DataObject is used as it is.
                        _parsedValue = this.Value;
                    }
                }
            }

            return _parsedValue;
        }

        protected override IAppliedOperation Execute(OperationContext context)
        {
            // If the target does not resolve, nothing is applied and null is returned.
            var target = context.Resolve(this.Target, false);
            if (target == null)
                return null;

            var control = target as Control;
            var parent = (control == null) ? null : control.ParentControl;

            // Refreshed here because changing Property alone only updates the description, not
            // CanDefineDuration.
            this.UpdateCanDefineDuration(Property);

            Object newValue;
            var valueObj = this.GetValue();
            var valueObjDob = valueObj as DataObject;
            if (valueObjDob != null)
            {
                bool cleanupValue;
                // DataObject values are resolved against the target's parent control. If that
                // fails, the operation is not applied.
                if (!Operation.TryGetValue(Property.Type, valueObjDob, parent, context, target, out cleanupValue, out newValue))
                    return null;
            }
            else
            {
                newValue = valueObj;
            }


            // Captured before any change, so the rollback and AppliedSet can restore it.
            var oldValue = Property.GetValue(target);

            // Check whether setting the new value here may result
            // into an undesired state (error).
            if (!target.IsValidValue(Property, newValue))
                return null;

            // With effects, the animation performs the set and supplies the rollback. Without
            // effects, the value is set directly and a rollback that restores oldValue is built.
            if (context.ApplyEffects)
            {
                // We apply an animation for the set operation changes
                var animation = OperationAnimations.ApplySet(
                    context,
                    target,
                    Property,
                    newValue,
                    context.ApplyEffects ? this.Duration : 0,
                    context.ApplyEffects ? this.StartTimeMilliseconds : 0,
                    this.Easing,
                    this);
                
                // Note: rollback function is provided within animation interface now

                return new AppliedSet(this, target, new RollbackAction(animation.Rollback), animation, this.Property, oldValue, newValue);
            }
            else
            {
                this.SetValue(Property, target, newValue);

                var rollback = this.CreateRollback(target, oldValue);
                return new AppliedSet(this, target, rollback, null, this.Property, oldValue, newValue);
            }
        }

        private RollbackAction CreateRollback(ViewElement target, Object oldValue)
        {
            // The rollback closure keeps target and oldValue, but it reads Property when it runs.
            DataContract.NotNull(target, "target");
            return new RollbackAction(
                (context) =>
                {
                    SetValue(Property, target, oldValue);
                });
        }

        /// <summary>
        /// Sets the value on the given element, accounting for special cases. For 
        /// example, bounds extensions need to combine the auto-size portions with 
        /// the existing size values, instead of just setting the value blindly.
        /// </summary>
        private void SetValue(DataProperty property, DataObject target, Object value)
        {
            // A bounds extension holds only the auto-size and min/max parts. Those parts are
            // merged into the element's current bounds, so position and size are kept.
            if (Property == Panel.BoundsExtensionProperty)
            {
                // This is an automatic property we've added for the new layout/sizing systems, 
                // these values reflect the min/max width/height and the alignment values. However, we are not setting 
                // the full bounds rect, so we need to get the current bounds object off of the element and create a 
                // new bounds object, extracting the additional parameters from the BoundsExtension and using those to
                // create the new Bounds object, which we then need to set on the element.

                var boundsExtension = (Primitives.Bounds)value;

                // Get the existing actual bounds object.
                Primitives.Bounds oldBoundsInfo = Panel.GetBounds(target);
                // Set the new Bounds object on the element  
                Property.SetValue(target, oldBoundsInfo.ChangeAutoSize(boundsExtension.AutoWidth, boundsExtension.MinWidth, boundsExtension.MaxWidth, boundsExtension.AutoHeight, boundsExtension.MinHeight, boundsExtension.MaxHeight));
            }
            else
            {
                Property.SetValue(target, value);
            }
        }

        /// <summary>
        /// The stored form is chosen here. DataObjects are kept as they are, values with a
        /// serializer become strings, and everything else is stored raw.
        /// </summary>
        private object GetValueToSerialize(object value)
        {
            if (this.Property == null)
                throw new InvalidOperationException("Property must be defined before trying to set the value");

            var valueDob = value as DataObject;
            if (valueDob != null)
                return valueDob;

            var valueType = this.Property.Type;
            if (valueType.Serializer != null)
                return valueType.Serializer.ObjectToString(valueType, value);
            else
                return value;
        }

        private void OnValuePropertyChanged(object oldValue, object newValue)
        {
            // Dropping the cache makes GetValue re-parse from the new Value.
            this._parsedValue = null;
            this.UpdateCanDefineDuration(Property);
            this.UpdateDescription();
        }
        private void OnPropertyPropertyChanged(Infragistics.Models.Data.DataProperty oldValue, Infragistics.Models.Data.DataProperty newValue)
        {
            this.UpdateDescription();
        }

        /// <summary>
        /// Precedence runs as follows. A metadata set description comes first, then the bare
        /// property description, then add or remove for event commands (a non-null Value means
        /// add), and finally a generic set description.
        /// </summary>
        private void UpdateDescription()
        {
	        string description = GetSetDescription();
	        if (description == null)
	        {
		        if (ShouldShowOnlyPropertyDescriptionInTimeline())
		        {
			        description = GetPropertyDescription();
		        }
		        else if (Property != null && Property.IsEventCommand)
		        {
			        description = Value != null ? SR.AddOperationDescription(GetPropertyDescription()) : SR.RemoveOperationDescription(GetPropertyDescription());
		        }
		        else
		        {
			        description = SR.SetOperationDescription(GetPropertyDescription());
		        }
	        }

	        Description = description;
        }

        private String GetSetDescription()
        {
	        if (Property == null)
	        {
		        return null;
	        }

	        return Design.PropertyDesignMetadata.GetSetDescription(Property, GetValue());
        }

        private String GetPropertyDescription()
        {
	        if (Property == null)
	        {
		        return String.Empty;
	        }

	        return Design.PropertyDesignMetadata.GetPropertyDescription(Property);
        }

        private Boolean ShouldShowOnlyPropertyDescriptionInTimeline()
        {
            if (Property == null)
	        {
		        return false;
	        }

	        return Design.PropertyDesignMetadata.ShouldShowOnlyDescriptionInTimeline(Property);
        }

        private void UpdateCanDefineDuration(Infragistics.Models.Data.DataProperty property)
        {
            this.CanDefineDuration = OperationAnimations.OperationSetValueIsAnimatable(property);
        }

        static Set()
        {
            DataObjectImpl.SetMetadataCapacity(Set.DataTypeInstance, 1);
            var __serializationMetadata = new SerializationMetadata();
            // Marks Value as the serialized content of a Set.
            __serializationMetadata.Content = ValueProperty;
            DataObjectImpl.AddMetadata(Set.DataTypeInstance, __serializationMetadata);
        }

        public Set()
        {
        }

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(PropertyProperty);
            collection.Add(ValueProperty);
        }

        public override DataType GetDataType()
        {
            return Set.DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteDataObject(PropertyProperty, _property);
            writer.WriteObject(ValueProperty, _value);
            base.WriteValues(writer);
        }

        protected override Object GetValue(DataProperty prop, Boolean createDefaultInstance)
        {
            // Name length is a cheap pre-filter before the reference check: 5 is "Value", 8 is
            // "Property". Anything else goes to the base class.
            switch (prop.Name.Length)
            {
                case 5:
                    if (object.ReferenceEquals(prop, ValueProperty)) return this.Value;
                    break;
                case 8:
                    if (object.ReferenceEquals(prop, PropertyProperty)) return this.Property;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, Object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (object.ReferenceEquals(prop, ValueProperty))
                    {
                        this.Value = value;
                        return;
                    }
                    break;
                case 8:
                    if (object.ReferenceEquals(prop, PropertyProperty))
                    {
                        this.Property = (Infragistics.Models.Data.DataProperty)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        /// <summary>
        /// Gets or sets the value of Property.
        /// </summary>
        public Infragistics.Models.Data.DataProperty Property
        {
            get
            {
                return this._property;
            }
            set
            {
                // Change callbacks run only when the reference differs.
                if (_property != value)
                {
                    DataObjectImpl.SetDataObjectValue<Infragistics.Models.Data.DataProperty>(this, PropertyProperty, value, this.OnPropertyPropertyChanged, ref _property);
                }
            }
        }
        /// <summary>
        /// Gets or sets the value of Value.
        /// </summary>
        public Object Value
        {
            get
            {
                return this._value;
            }
            set
            {
                // This is reference equality, so an equal but distinct boxed value or string still
                // counts as a change and clears the cache.
                if (!object.ReferenceEquals(_value, value))
                {
                    this.SetObjectValue(ValueProperty, value, this.OnValuePropertyChanged, ref _value);
                }
            }
        }
    }
}
