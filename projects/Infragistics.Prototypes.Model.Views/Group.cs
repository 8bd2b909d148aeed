namespace Infragistics.Prototypes.Model.Views
{
 
	using System;
	using System.CodeDom.Compiler;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Prototypes.Model.Design;
	using Infragistics.Prototypes.Model.Primitives;
	using System.Linq;

    /// <summary>
    /// Represnts a grouping of controls that can be moved and layered as a unit.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Group : Panel, IEditableContainer
    {
        /// <summary>
        /// An instance of the DataType class which represents the data type facts about Group instances.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views",
            "Group",
            DataTypeKind.Concrete,
            typeof(Group),
            typeof(Panel),
            null,
            (t) => { return new Group(); },
            LoadTypeMembers,
            null );

        /// <summary>
        /// An instance of the DataProperty class which represents the GroupName member of Group.
        /// </summary>
        public static readonly DataProperty GroupNameProperty = DataProperty.Create(
            DataTypeInstance,
            "GroupName",
            typeof(String),
            String.Empty,
            DataPropertyFlags.None );

        #region Members

        private string _groupName;

        #endregion // Members

        #region Constructors

        /// <summary>
        /// Registers the design metadata of the Group type.
        /// </summary>
        static Group()
        {
            DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );
            DesignMetadata designMetadata = new DesignMetadata();
            designMetadata.DisplayInToolbox = false;
            designMetadata.IsDropSupported = false;
            designMetadata.SupportsLayering = true;
            DataObjectImpl.AddMetadata( DataTypeInstance, designMetadata );
        }

        /// <summary>
        /// Initializes a new <see cref="Group"/> instance.
        /// </summary>
        public Group()
        {
            Initialize();
            OnInitialized();
        }

        #endregion // Constructors

        #region Methods

        #region (internal)
        /// <summary>
        /// Adjusts the bounds by the left/top of any children.
        /// </summary>
        public Bounds AdjustBoundsFromChildrenBounds( Bounds bounds )
        {
            var minLeft = this.Children.Count == 0 ? 0 : this.Children.Min( child => BoundsHelper.GetBounds( child ).Left );
            var minTop = this.Children.Count == 0 ? 0 : this.Children.Min( child => BoundsHelper.GetBounds( child ).Top );
            return bounds.Move( -minLeft, -minTop );
        }

        /// <summary>
        /// Adjusts the child bounds based on a move of the group itself.
        /// </summary>
        public Bounds AdjustBoundsFromGroupBounds( Bounds bounds )
        {
            var minLeft = this.Children.Count == 0 ? 0: this.Children.Min(child => BoundsHelper.GetBounds(child).Left);
		    var minTop = this.Children.Count == 0 ? 0: this.Children.Min(child => BoundsHelper.GetBounds(child).Top);

            return bounds.Move( minLeft, minTop );
        }

        /// <summary>
        /// Overriden to pass the width/height as auto (groups should auto size their children)
        /// </summary>
        /// <returns></returns>
        protected override Bounds GetControlBounds()
        {
            var bounds = base.GetControlBounds();
            return Bounds.CreateAutoSize( bounds.Left, bounds.Top, bounds.Width, bounds.Height );
        }

        /// <summary>
        /// Called after the initialization of this instance.
        /// </summary>
        void OnInitialized()
        {
            this.GroupName = "Group";
        }
        #endregion (internal)

        #region IEditableContainer

        /// <summary>
        /// The group itself: its children are edited in place.
        /// </summary>
        public IContainer EditableContent
        {
            get { return this; }
        }

        Control IEditableContainer.Owner
        {
            get { return this; }
        }

        #endregion IEditableContainer

        #region Serialization Methods

		/// <summary>
		/// This static method is invoked once per type and should be used to initialize the collection of
		///  <see cref="DataMember" /> objects in the supplied <see cref="DataCollection<DataMember>" />.
		/// </summary>
		/// <param name="type">The data type for which to initialize the members.</param>
		/// <param name="collection">The member collection to initialize.</param>
   		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
   		{
   			collection.Capacity = 1;
   			collection.Add( GroupNameProperty );
		}

        /// <summary>
        /// Gets the <see cref="DataType"/> which identifies the type of the object.
        /// </summary>
		public override DataType GetDataType()
		{
			return Group.DataTypeInstance;
		}

        

		/// <summary>
		/// Writes the values of this object to the supplied property writer.
		/// </summary>
		/// <param name="writer">The <see cref="IDataPropertyWriter"/> which is being used to write the values.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			// Instruct writer to write string data for the GroupName member.
			writer.WriteString(GroupNameProperty, _groupName);
			
			base.WriteValues( writer );
			return;
		}

        /// <summary>
        /// Gets the value for the specified property.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> object that is identifying the property being get.</param>
        /// <param name="createDefaultInstance">True if the a default instance of the object for the property should be created if the value is currently unset.</param>
        /// <returns>The value of the property.</returns>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // Use a switch statement to check if the requested property is defined on this type.
            switch (prop.Name.Length)
            {
                case 9: 
                    // We first determine if the reference matches is equal to the DataProperty public static field 
                    // GroupNameProperty and if so return the value of the GroupName member.
                    if ((DataProperty)prop == Group.GroupNameProperty)
                    {
                        return this.GroupName;
                    }
                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the specified property to the supplied value.
        /// </summary>
        /// <param name="prop">The <see cref="DataProperty"/> object that is identifying the property being set.</param>
        /// <param name="value">The value to set the property to.</param>
        protected override void SetValue(DataProperty prop, object value)
        {
            // Use a switch statement to check if the requested property is defined on this type.
            switch (prop.Name.Length)
            {
                case 9: 
                    {
                        // We first determine if the reference matches is equal to the DataProperty public static field 
                        // GroupNameProperty and if so set the value of the GroupName member.
                        if ((DataProperty)prop == Group.GroupNameProperty)
                        {
                            this.GroupName = (String)value;
                            return;
                        }
                    }
                    break;
            }

            base.SetValue(prop, value);
        }

        #endregion // Serialzation Methods

        #region Private/Internal Methods

        /// <summary>
		/// Initializes this <see cref="Group"/> instance.
		/// </summary>
		private void Initialize()
		{
			// Set default values for all the members.
			GroupName = String.Empty;
		}
		#endregion // Private/Internal Methods

		#endregion // Methods

        #region Properties

        #region Public Properties

        /// <summary>
        /// Gets or sets the value for the GroupName property.
        /// </summary>
        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                if ( _groupName != value )
                {
                    DataObjectImpl.ValidateStringValue(value, "GroupName");
                    DataObjectImpl.SetValue<String>(this, GroupNameProperty, value, null, ref _groupName );
                }
            }
        }
        #endregion // Public Properties
        #endregion // Properties

    }
}
