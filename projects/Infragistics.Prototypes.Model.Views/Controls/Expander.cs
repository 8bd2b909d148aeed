namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;

	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Models.Presentation;
    using Infragistics.Prototypes.Model.Views.Design;

	// <summary>
	// Expands and collapses given content.
	// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Expander : Text
    {
		#region Type Definition

        #region public static readonly DataType DataTypeInstance = new DataType(...);
        /// <summary>
        /// <see cref="DataType"/> definition for the <see cref="Expander"/> class.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Controls", // ns
            "Expander", // name
            DataTypeKind.Object, // kind
            typeof(Expander), // clrType
            typeof(Text), // extendedType
            null, // typeParameters
            delegate(DataType t) { return new Expander(); }, // factory
            LoadTypeMembers); // loadMembers
        #endregion // DataTypeInstance

        #region private static void LoadTypeMembers(...)
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(HeaderProperty);
            collection.Add(ContentProperty);
            collection.Add(ColorProperty);
            collection.Add(IsExpandedProperty);
        }
        #endregion // LoadTypeMembers

        #region public override DataType GetDataType()
        /// <summary>
        /// Returns the <see cref="DataType"/> instance for this object.
        /// </summary>
        /// <returns>The <see cref="DataType"/> instance for this object or null.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion // GetDataType

		#region protected override void WriteValues(...)
        /// <summary>
        /// Implements logic to write object values.
        /// </summary>
        /// <param name="writer">The <see cref="IDataPropertyWriter"/> instance to write to.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(HeaderProperty, _header);
            writer.WriteDataObject(ContentProperty, _content);
            writer.WriteObject(ColorProperty, _color);
            writer.WriteBool(IsExpandedProperty, _isExpanded);

            base.WriteValues(writer);
        }
        #endregion // WriteValues

        #endregion // Type Definition

        #region IDictionary

        #region protected override object GetValue(...)
        /// <summary>
        /// Returns the property value.
        /// </summary>
        /// <param name="prop">The property definition.</param>
        /// <param name="createDefaultInstance"><strong>True</strong> to return a default instance of the property value; otherwise, <strong>false</strong>.</param>
        /// <returns>The property value.</returns>
        /// <remarks>
        /// <para>An exception is thrown if the property does not belong to this type.</para>
        /// </remarks>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == ColorProperty)
                        return this.Color;
                    break;
                case 6:
                    if (prop == HeaderProperty)
                        return this.Header;
                    break;
                case 7:
                    if (prop == ContentProperty)
                        return this.Content;
                    break;
                case 10:
                    if (prop == IsExpandedProperty)
                        return this.IsExpanded;
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        #endregion // GetValue

        #region protected override void SetValue(...)
        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="prop">The property definition.</param>
        /// <param name="value">The property value.</param>
        /// <remarks>
        /// <para>An exception is thrown if the property does not belong to this type.</para>
        /// <para>An exception is thrown if the property cannot be written.</para>
        /// <para>An exception is thrown if the value is not valid for the property value type.</para>
        /// <para>A <see cref="PropertyChangedEventArgs"/> instance will be passed to <see cref="DataObject.OnPropertyChanged"/> with old and new values.</para>
        /// </remarks>
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == ColorProperty) 
                    { 
                        this.Color = (System.Windows.Media.Color) value; 
                        return; 
                    }
                    break;
                case 6:
                    if (prop == HeaderProperty) 
                    { 
                        this.Header = (string) value; 
                        return; 
                    }
                    break;
                case 7:
                    if (prop == ContentProperty) 
                    { 
                        this.Content = (Container) value; 
                        return; 
                    }
                    break;
                case 10:
                    if (prop == IsExpandedProperty) 
                    { 
                        this.IsExpanded = (bool) value; 
                        return; 
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        #endregion // SetValue

        #endregion // IDictionary
 
        #region Instance

        #region OnPropertyChanged

        #region private static void LoadDefault(...)
        private static void LoadDefault(DataObject obj)
        {
            Expander instance = (Expander) obj;

            instance.Header = "Expander";
        }
        #endregion // LoadDefault

        #endregion // OnPropertyChanged

        #region Constructors

		#region public Expander()
		/// <summary>
		/// Creates a new instance of the <see cref="Expander"/> class.
		/// </summary>
        public Expander()
		{
            this.Initialize();
        }
        #endregion // .ctor   

		#endregion // Constructors
 
        #region Members

        #region Methods

        #region private void Initialize()
        /// <summary>
		/// Initializes the state of the <see cref="Expander"/> instance.
		/// </summary>
        private void Initialize()
        {
            this.Header = string.Empty;
            this.Content = new Container();
            this.Color = System.Windows.Media.Colors.White;
            this.IsExpanded = true;
        }
        #endregion // Initialize

        #endregion // Methods

		#region Properties

		#region Public

		#region public string Header { get; set; }
		/// <summary>
		/// Gets or sets the title (header) of the expander object.
		/// </summary>
		/// <remarks>
        /// <para>A value of empty string will be returned if the property value is not assigned and is expected to be empty.</para>
        /// </remarks>
		public string Header 
		{ 
			#region get
			get 
			{ 
                return _header; 
			} 
			#endregion // get
            #region set
            set
            {
                if (_header != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Header");
                
                    DataObjectImpl.SetValue(this, HeaderProperty, value, 
                        null, 
                        ref _header);
                }
            }
		    #endregion // set
        }
        #endregion // Header

		#region public Container Content { get; set; }
		/// <summary>
		/// Gets or sets the container to expand or contract on user interaction with the title (header) or via API.
		/// </summary>
		/// <remarks>
		/// <para>A Container instance will be returned if the property value is not assigned and the property is expected to have a container instance as the default value.</para>
        /// </remarks>
		public Container Content 
		{ 
			#region get
			get 
			{ 
                return _content; 
			} 
			#endregion // get
            #region set
            set
            {
                if (_content != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, ContentProperty, value, 
                        null, 
                        ref _content);
                }
            }
		    #endregion // set
        }
        #endregion // Content

		#region public System.Windows.Media.Color Color { get; set; }
		/// <summary>
		/// Gets or sets the background color of the header element.
		/// </summary>
        /// <remarks>
        /// <para>If a value is not set for this property and the underlying property value has not been serialized the background color of the header element is White by default.</para>
        /// <para>A <see cref="PropertyChangedEventArgs"/> instance will be passed to <see cref="DataObject.OnPropertyChanged"/> with old and new values.</para>
        /// </remarks>
		public System.Windows.Media.Color Color 
		{ 
			#region get
			get 
            { 
                return _color; 
            } 
			#endregion // get
			#region set
            set 
            { 
                if (_color != value) 
                {
                    DataObjectImpl.SetValue(this, ColorProperty, value, 
                        null, 
                        ref _color);
                }
                
            } 
			#endregion // set
        }
        #endregion // Color

		#region public bool IsExpanded { get; set; }
		/// <summary>
		/// Gets or sets whether the content shown or hidden.
		/// </summary>
        /// <remarks>
        /// <para>If a value is not set for this property and the underlying property value has not been serialized the default value when accessed for the first time will be true.</para>
        /// <para>A <see cref="PropertyChangedEventArgs"/> instance will be passed to <see cref="DataObject.OnPropertyChanged"/> with old and new values.</para>
        /// </remarks>
		public bool IsExpanded 
		{ 
			#region get
			get 
            { 
                return _isExpanded; 
            } 
			#endregion // get
			#region set
            set 
            { 
                if (_isExpanded != value) 
                {
                    DataObjectImpl.SetValue(this, IsExpandedProperty, value, 
                        null, 
                        ref _isExpanded);
                }
                
            } 
			#endregion // set
        }
        #endregion // IsExpanded

		#endregion // Public

		#endregion // Properties
 
        #region Fields
        private string _header;
        private Container _content;
        private System.Windows.Media.Color _color;
        private bool _isExpanded;
        #endregion // Fields
 
		#region Static Fields
		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="Expander.Header"/> property.
		/// </summary>
		public static readonly DataProperty HeaderProperty = DataProperty.Create(
			Expander.DataTypeInstance, 
			"Header", 
			typeof(string), 
			string.Empty, 
			DataPropertyFlags.None);

		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="Expander.Content"/> property.
		/// </summary>
		public static readonly DataProperty ContentProperty = DataProperty.Create(
			Expander.DataTypeInstance, 
			"Content", 
			typeof(Container), 
			new Infragistics.Prototypes.Model.Views.Container(), 
			DataPropertyFlags.None);

		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="Expander.Color"/> property.
		/// </summary>
		public static readonly DataProperty ColorProperty = DataProperty.Create(
			Expander.DataTypeInstance, 
			"Color", 
			Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, 
			System.Windows.Media.Colors.White, 
			DataPropertyFlags.None);

        static Expander()
        {
            // Metadata
            #region IsExpanded
            DataObjectImpl.SetMetadataCapacity(IsExpandedProperty, 1);

            {
                #region PropertyDesignMetadata : DataProperty
                var metadata = new PropertyDesignMetadata();

                metadata.Description = SR.Expanded;

                DataObjectImpl.AddMetadata(IsExpandedProperty, metadata);
                #endregion // PropertyDesignMetadata
            }
            #endregion // IsExpanded
        }

		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="Expander.IsExpanded"/> property.
		/// </summary>
		public static readonly DataProperty IsExpandedProperty = DataProperty.Create(
			Expander.DataTypeInstance, 
			"IsExpanded", 
			typeof(bool), 
			true, 
			DataPropertyFlags.None);

		#endregion // Static Fields
 
        #endregion // Members

        #endregion // Instance 
   }
}
