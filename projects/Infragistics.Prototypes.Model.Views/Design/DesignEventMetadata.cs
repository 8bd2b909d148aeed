using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Platforms;
using System.Globalization;

namespace Infragistics.Prototypes.Model.Views.Design
{
    #region DesignEventMetadata Declaration

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DesignEventMetadata : DataObject
    {

        #region Static Members

        /// <summary>
        /// Defines the type information for the <see cref="DesignEventMetadata"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            @"Infragistics.Prototypes.Model.Views.Design",
            "DesignEventMetadata",
            DataTypeKind.Class,
            typeof(DesignEventMetadata), /* runtime type */
            typeof(DataObject), /* base type */ 
            null, /* dependents */
            delegate(DataType t) { return new DesignEventMetadata(); }, /* creator function */
            LoadTypeMembers, /* [optional type memeber resolver] */
            null /* serializer */
        );

        /// <summary>
        /// Identifies the <see cref="Ignore"/> property.
        /// </summary>
        public static readonly DataProperty IgnoreProperty = DataProperty.Create(DataTypeInstance, "Ignore", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Identifies the <see cref="AutoRevertByDefault"/> property.
        /// </summary>
        public static readonly DataProperty AutoRevertByDefaultProperty = DataProperty.Create(DataTypeInstance, "AutoRevertByDefault", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Identifies the <see cref="AutoRevertEvent"/> property.
        /// </summary>
        public static readonly DataProperty AutoRevertEventProperty = DataProperty.Create(DataTypeInstance, "AutoRevertEvent", typeof(DataEvent), null, DataPropertyFlags.None);

        /// <summary>
        /// Identifies the <see cref="IsConditional"/> property.
        /// </summary>
        public static readonly DataProperty IsConditionalProperty = DataProperty.Create(DataTypeInstance, "IsConditional", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Identifies the <see cref="AppliesOverTrigger"/> property.
        /// </summary>
        public static readonly DataProperty AppliesOverTriggerProperty = DataProperty.Create(DataTypeInstance, "AppliesOverTrigger", typeof(bool), false, DataPropertyFlags.None);

        /// <summary>
        /// Identifies the <see cref="InputKinds"/> property.
        /// </summary>
        public static readonly DataProperty InputKindsProperty = DataProperty.Create(DataTypeInstance, "InputKinds", typeof(DataCollection<InputKind>), null, DataPropertyFlags.None);

        /// <summary>
        /// Identifies the <see cref="SubCategory"/> property.
        /// </summary>
        public static readonly DataProperty SubCategoryProperty = DataProperty.Create(DataTypeInstance, "SubCategory", typeof(string), string.Empty, DataPropertyFlags.None);

        #endregion // Static Members


        #region Constructors

		/// <summary>
        /// Creates a new instance of the <see cref="DesignEventMetadata"/> class.
		/// </summary>
        public DesignEventMetadata(DataEvent dataEvent)
        {
            string eventName = dataEvent.Name;
            string viewElementTypeName = dataEvent.OwnerDataType.Name;

            this.ResourceKeyPrefix = string.Format(CultureInfo.InvariantCulture, "{0}Event{1}", viewElementTypeName, eventName);
            this.AppliesOverTrigger = true;
        }

        #endregion // Constructors

        #region Fields

        private bool _ignore;
        private bool _autoRevertByDefault;
        private DataEvent _autoRevertEvent;
        private bool _isConditional;
        private bool _appliesOverTrigger;
        private DataCollection<InputKind> _inputKinds;
        private string _subCategory;

        #endregion // Fields

        #region Internal Properties

        internal string ResourceKeyPrefix
        {
            get;
            private set;
        }

        #endregion // Internal Properties

        #region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="DesignEventMetadata"/> class.
		/// </summary>
		public DesignEventMetadata()
		{
			this.Initialize();
		}

        #endregion // Constructors



        #region Protected Methods

		/// <summary>
		/// A method called to load type member during static type construction.
		/// </summary>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			// Optimize the initial list capacity
			collection.Capacity = 7;

			// Add properties declared on this type
			collection.Add(IgnoreProperty);
			collection.Add(AutoRevertByDefaultProperty);
			collection.Add(AutoRevertEventProperty);
			collection.Add(IsConditionalProperty);
			collection.Add(AppliesOverTriggerProperty);
			collection.Add(InputKindsProperty);
			collection.Add(SubCategoryProperty);
		}

		/// <summary>
		/// Returns the <see cref="DataType"/> associated with the current instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes instance properties and values to the specified writer.
		/// </summary>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteBool(IgnoreProperty, _ignore);
			writer.WriteBool(AutoRevertByDefaultProperty, _autoRevertByDefault);
			writer.WriteDataObject(AutoRevertEventProperty, _autoRevertEvent);
			writer.WriteBool(IsConditionalProperty, _isConditional);
			writer.WriteBool(AppliesOverTriggerProperty, _appliesOverTrigger);
			writer.WriteCollection(InputKindsProperty, _inputKinds);
			writer.WriteString(SubCategoryProperty, _subCategory);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Returns the value of the specified property.
		/// </summary>
		/// <param name="prop">The <see cref="DataProperty"/> whose value should be returned.</param>
		/// <param name="createDefaultInstance">Specified whether to create an instance for collection and reference properties to return an empty value instead of null.</param>
		/// <returns>The current value of the property.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 6: // 'Ignore'
					if (object.ReferenceEquals(prop, IgnoreProperty))
						return this.Ignore;

					break;
				case 10: // 'InputKinds'
					if (object.ReferenceEquals(prop, InputKindsProperty))
						return this.InputKinds;

					break;
				case 11: // 'SubCategory'
					if (object.ReferenceEquals(prop, SubCategoryProperty))
						return this.SubCategory;

					break;
				case 13: // 'IsConditional'
					if (object.ReferenceEquals(prop, IsConditionalProperty))
						return this.IsConditional;

					break;
				case 15: // 'AutoRevertEvent'
					if (object.ReferenceEquals(prop, AutoRevertEventProperty))
						return this.AutoRevertEvent;

					break;
				case 18: // 'AppliesOverTrigger'
					if (object.ReferenceEquals(prop, AppliesOverTriggerProperty))
						return this.AppliesOverTrigger;

					break;
				case 19: // 'AutoRevertByDefault'
					if (object.ReferenceEquals(prop, AutoRevertByDefaultProperty))
						return this.AutoRevertByDefault;

					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of the specified property.
		/// </summary>
		/// <param name="prop">The <see cref="DataProperty"/> whose value should be set.</param>
		/// <param name="value">The new value of the property.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 6: // 'Ignore'
					if (object.ReferenceEquals(prop, IgnoreProperty))
					{
						this.Ignore = (bool)value;
						return;
					}

					break;
				case 10: // 'InputKinds'
					if (object.ReferenceEquals(prop, InputKindsProperty))
					{
						DataObjectImpl.ThrowCannotSetCollectionProperty("InputKinds");
					
					}

					break;
				case 11: // 'SubCategory'
					if (object.ReferenceEquals(prop, SubCategoryProperty))
					{
						this.SubCategory = (string)value;
						return;
					}

					break;
				case 13: // 'IsConditional'
					if (object.ReferenceEquals(prop, IsConditionalProperty))
					{
						this.IsConditional = (bool)value;
						return;
					}

					break;
				case 15: // 'AutoRevertEvent'
					if (object.ReferenceEquals(prop, AutoRevertEventProperty))
					{
						this.AutoRevertEvent = (DataEvent)value;
						return;
					}

					break;
				case 18: // 'AppliesOverTrigger'
					if (object.ReferenceEquals(prop, AppliesOverTriggerProperty))
					{
						this.AppliesOverTrigger = (bool)value;
						return;
					}

					break;
				case 19: // 'AutoRevertByDefault'
					if (object.ReferenceEquals(prop, AutoRevertByDefaultProperty))
					{
						this.AutoRevertByDefault = (bool)value;
						return;
					}

					break;
			}

			base.SetValue(prop, value);
		}

        #endregion // Protected Methods

        #region Public Properties

        public bool Ignore
        {
            get { return _ignore; }
            set
            {
                if (_ignore != value)
                {
                    DataObjectImpl.SetValue(this, IgnoreProperty, value, null, ref _ignore);
                }
            }
        }

        public bool AutoRevertByDefault
        {
            get { return _autoRevertByDefault; }
            set
            {
                if (_autoRevertByDefault != value)
                {
                    DataObjectImpl.SetValue(this, AutoRevertByDefaultProperty, value, null, ref _autoRevertByDefault);
                }
            }
        }

        public DataEvent AutoRevertEvent
        {
            get { return _autoRevertEvent; }
            set
            {
                if (_autoRevertEvent != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, AutoRevertEventProperty, value, null, ref _autoRevertEvent);
                }
            }
        }

        public bool IsConditional
        {
            get { return _isConditional; }
            set
            {
                if (_isConditional != value)
                {
                    DataObjectImpl.SetValue(this, IsConditionalProperty, value, null, ref _isConditional);
                }
            }
        }

        public bool AppliesOverTrigger
        {
            get { return _appliesOverTrigger; }
            set
            {
                if (_appliesOverTrigger != value)
                {
                    DataObjectImpl.SetValue(this, AppliesOverTriggerProperty, value, null, ref _appliesOverTrigger);
                }
            }
        }

        public DataCollection<InputKind> InputKinds
        {
            get
            {
                if (_inputKinds == null)
                {
                    _inputKinds = new DataCollection<InputKind>(this, InputKindsProperty);
                    DataObjectImpl.NotifyCollectionCreated(this, InputKindsProperty, _inputKinds);
                }

                return _inputKinds;
            }
        }

        public string SubCategory
        {
            get { return _subCategory; }
            set
            {
                if (_subCategory != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "SubCategory");
                    DataObjectImpl.SetValue(this, SubCategoryProperty, value, null, ref _subCategory);
                }
            }
        }
        #endregion // Public Properties

        #region Private Methods

        /// <summary>
        /// Initializes default values for all instance fields.
        /// </summary>
        private void Initialize()
        {
            this.SubCategory = string.Empty;
        }
        #endregion // Private Methods
    }

	#endregion // DesignEventMetadata Declaration
}
