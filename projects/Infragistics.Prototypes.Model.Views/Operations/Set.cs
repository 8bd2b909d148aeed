using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Animations;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	// Set
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Set : ChangeOperation, IPropertyChangeOperation
    {
		#region Fields

		/// <summary>
        /// Identifies the Set data type. This field is read-only.
	/// </summary>
    public static readonly DataType DataTypeInstance = new DataType(
        "Infragistics.Prototypes.Model.Views.Operations",
        "Set",
        DataTypeKind.Object,
        typeof(Set),
        typeof(ChangeOperation),
        null,
        (t) => new Set(),
        LoadTypeMembers,
        null
    );

		/// <summary>
        /// Identifies the Property property. This field is read-only.
	/// </summary>
    public static readonly DataProperty PropertyProperty = DataProperty.Create(
        DataTypeInstance, 
        "Property",
        typeof(DataProperty), 
        null
    );

		/// <summary>
        /// Identifies the Value property. This field is read-only.
	/// </summary>
    public static readonly DataProperty ValueProperty = DataProperty.Create(
        DataTypeInstance, 
        "Value",
        typeof(Object), 
        null
    );
		#endregion

		#region Private fields
		private DataProperty _property;
		private Object _value;

		#endregion
		#region Public Properties

		/// <summary>
	/// Gets or sets the property that is modified by this operation.
		/// </summary>
		/// <value>
		/// Data type: <see cref="DataProperty" />
		/// </value>
		/// <remarks>
		/// <para class="body">
		/// The Property object is held by reference because <see cref="DataProperty" /> is a <see cref="DataMember" /> and therefore requires only one instance throughout the application that defines it. <see cref="DataMember" /> instances are always passed by reference within the framework.
		/// </para>
		/// </remarks>
		public DataProperty Property
		{
			get
			{
				return _property;
			}
			set
			{
				if (_property != value)
				{
                    DataObjectImpl.SetDataObjectValue(this, PropertyProperty, value, this.OnPropertyPropertyChanged, ref _property);
				}
			}
		}


		/// <summary>
	/// Gets or sets the value to set the property with.
		/// </summary>
		/// <value>
		/// Data type: <see cref="Object" />
		/// </value>
		public Object Value
		{
			get
			{
				return _value;
			}
			set
			{
				if (_value != value)
				{
					DataObjectImpl.SetObjectValue(this, ValueProperty, value, this.OnValuePropertyChanged, ref _value);
				}
			}
		}
		#endregion

		#region Public Overrides / New

		public override OperationType OperationType
		{
			get
			{
				return OperationType.Set;
			}
		}

        public override void Visit<T>(IOperationVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg); 
        }

        public override string ToString()
        {
            return SR.OperationSetProperty(Property.Name, Target);
        }

        public override bool Equals(IViewValue value)
        {
            Set otherSet = value as Set;
            return otherSet != null && otherSet.Target == Target && otherSet.Property == Property && Operation.SameItem(otherSet.Value, Value);
        }

        /// <summary>
        /// This is a convenience method for the runtime because it has no know way to "set" a value
        /// this method will generically set a value that will be serialized appropriately when this operation
        /// is serialized to persist designers. 
        /// </summary>
        /// <param name="value">The value to be set. If this is a <see cref="DataObject"/> or <see cref="DataCollection{T}"/>
        /// it will be persisted by reference. In this case care should be taken so that the value cannot be modified after being set.</param>
        /// <remarks>
        /// A <see cref="PropertyProperty"/> must be specified before calling this method. 
        /// </remarks>
        public void SetValue(object value)
        {
            this.Value = this.GetValueToSerialize(value); 
        }

        #region _parsedValue
        // private field for caching the value of GetValue() resolved from Value property
        private object _parsedValue;
        #endregion //_parsedValue

        /// <summary>
        /// This is a convenience method for parsing values back to objects for a rollback scenario
        /// and there is a uniform way to parse all values based on the metadata in the <see cref="Property"/>. 
        /// </summary>
        /// <returns>The value to be set.</returns>
        /// <remarks>
        /// A <see cref="PropertyProperty"/> must be specified before calling this method. 
        /// </remarks>
        public object GetValue()
        {
            if (this.Property == null)
            {
                throw new InvalidOperationException("Property must be defined before trying to get the parsed value"); 
            }

            if (_parsedValue == null && this.Value != null)
            {
                var type = this.Property.Type;

                var stringValue = this.Value as string;
                if (stringValue != null)
                {
                    if (type.Serializer != null)
                    {
                        _parsedValue = type.Serializer.ObjectFromString(type, stringValue);
                    }
                    else
                    {
                        _parsedValue = stringValue;
                    }
                }
                else
                {
                    var objectValue = this.Value as DataObject;
                    if (objectValue != null)
                    {
                        _parsedValue = objectValue; 
                    }
                    else
                    {
                        _parsedValue = this.Value; 
                    }
                }
            }

            return _parsedValue;
        }



        protected override IAppliedOperation Execute(OperationContext context)
        {
            var target = context.Resolve(Target, false);

            if (target == null)
            {
                return null;
            }

            var control = target as Control;
            var maybeContainer = control == null ? null : control.ParentControl;
            UpdateCanDefineDuration(Property);

            bool convertedValueIsAnimatable;
            object originalValue;
            if (!TryGetValue(Property.Type, Value, maybeContainer, context, target, out convertedValueIsAnimatable, out originalValue))
            {
                return null; 
            }

            var originalPropValue = Property.GetValue(target);


            var animationInstance = OperationAnimations.ApplySet(context, target, Property, 
                                                                    originalValue,
                                                                    context.ApplyEffects ? Duration : 0, 
                                                                    context.ApplyEffects ? StartTimeMilliseconds : 0, 
                                                                    this.Easing, 
                                                                    this);

            return new AppliedSet(
                this, 
                target, 
                new RollbackAction(animationInstance.Rollback),
                animationInstance, 
                Property, 
                originalPropValue,
                originalValue
            );
        }

		#endregion

        private object GetValueToSerialize(object value)
        {
            if (Property == null)
            {
                throw new InvalidOperationException("Property must be defined before trying to set the value"); 
            }

            // if the underlying value is a DataObject serialize a reference to the object. 
            var baseDataObject = value as DataObject;
            if (baseDataObject != null)
            {
                return baseDataObject; 
            }

            var type = Property.Type;
             
            if (type.Serializer != null)
            {
                return type.Serializer.ObjectToString(type, value);
            }
            else
            {
                return value;
            }

        }


        private void OnValuePropertyChanged(object oldValue, object newValue)
        {
            // clear any cached value.
            _parsedValue = null;

            UpdateCanDefineDuration(Property);

            this.UpdateDescription();
        }

        private void OnPropertyPropertyChanged(DataProperty oldProperty, DataProperty newProperty)
        {
            this.UpdateDescription();
        }

        private void UpdateDescription()
        {
            var description = GetSetDescription();

            if (description == null)
            {
                if (this.ShouldShowOnlyPropertyDescriptionInTimeline())
                {
                    description = GetPropertyDescription();
                }
                else
                {
                    // Only show Add or Remove in timeline for event command properties.
                    if ((object)Property != null && Property.IsEventCommand)
                    {
                        description = (Value != null) ? SR.AddOperationDescription(GetPropertyDescription())
                                                        : SR.RemoveOperationDescription(GetPropertyDescription());
                    }
                    else
                    {
                        description = SR.SetOperationDescription(GetPropertyDescription());
                    }
                }
            }
            this.Description = description;
        }

        private string GetSetDescription()
        {
            if (Property == null)
            {
                return null;
            }
            return PropertyDesignMetadata.GetSetDescription(Property, this.GetValue());
        }

        private string GetPropertyDescription()
        {
            if (Property == null)
            {
                return string.Empty;
            }
            return PropertyDesignMetadata.GetPropertyDescription(Property);
        }

        private bool ShouldShowOnlyPropertyDescriptionInTimeline()
        {
            if (Property == null)
            {
                return false;
            }
            return PropertyDesignMetadata.ShouldShowOnlyDescriptionInTimeline(Property);
        }

        private void UpdateCanDefineDuration(DataProperty property)
        {
            CanDefineDuration = OperationAnimations.OperationSetValueIsAnimatable(property);
        }

        #region Ctor

	    public Set()
	    {
	    }
        #endregion //Ctor

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(PropertyProperty);
            collection.Add(ValueProperty);
        }

		public override DataType GetDataType()
        {
            return DataTypeInstance;
        }


		static Set()
		{
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var serializationMetadata = new SerializationMetadata();
            serializationMetadata.Content = ValueProperty;
            DataObjectImpl.AddMetadata(DataTypeInstance, serializationMetadata);
		}


		protected override void WriteValues(IDataPropertyWriter writer)
		{
            writer.WriteDataObject(PropertyProperty, _property);
            writer.WriteObject(ValueProperty, _value);
            base.WriteValues(writer);
		}


		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			int propMemberNameLength = prop.Name.Length;
			switch(propMemberNameLength)
			{
				case 5:
				{
					if ((object)prop == (object)ValueProperty) { return Value; }
					break;
				}
				case 8:
				{
					if ((object)prop == (object)PropertyProperty) { return Property; }
					break;
				}
			}

			return base.GetValue(prop, createDefaultInstance);
		}


		protected override void SetValue(DataProperty prop, object value)
		{
			int propMemberNameLength = prop.Name.Length;
			switch(propMemberNameLength)
			{
				case 5:
				{
					if ((object)prop == (object)ValueProperty) { Value = value; return; }
					break;
				}
				case 8:
				{
					if ((object)prop == (object)PropertyProperty) { Property = (DataProperty)value; return; }
					break;
				}
			}

			base.SetValue(prop, value);
		}
    }
}
