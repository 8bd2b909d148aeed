namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using Infragistics.Models.Presentation;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;

	// <summary>
	// Drop down command.
	// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DropDownCommand : Control
    {
		#region Type Definition

        #region public static readonly DataType DataTypeInstance = new DataType(...);
        /// <summary>
        /// <see cref="DataType"/> definition for the <see cref="DropDownCommand"/> class.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Controls", // ns
            "DropDownCommand", // name
            DataTypeKind.Object, // kind
            typeof(DropDownCommand), // clrType
            typeof(Control), // extendedType
            null, // typeParameters
            delegate(DataType t) { return new DropDownCommand(); }, // factory
            LoadTypeMembers); // loadMembers
        #endregion // DataTypeInstance

        #region private static void LoadTypeMembers(...)
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(TextProperty);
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
            writer.WriteString(TextProperty, _text);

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
                case 4:
                    if (prop == TextProperty)
                        return this.Text;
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
                case 4:
                    if (prop == TextProperty) 
                    { 
                        this.Text = (string) value; 
                        return; 
                    }
                    break;
            }
            base.SetValue(prop, value);
        }
        #endregion // SetValue

        #endregion // IDictionary
 
        #region Instance

        #region Constructors

		#region public DropDownCommand()
		/// <summary>
		/// Creates a new instance of the <see cref="DropDownCommand"/> class.
		/// </summary>
        public DropDownCommand()
		{
            this.Initialize();
        }
        #endregion // .ctor   

		#endregion // Constructors
 
        #region Members

        #region Methods

        #region private void Initialize()
        /// <summary>
		/// Initializes the state of the <see cref="DropDownCommand"/> instance.
		/// </summary>
        private void Initialize()
        {
            this.Text = string.Empty;
        }
        #endregion // Initialize

        #endregion // Methods

		#region Properties

		#region Public

		#region public string Text { get; set; }
		/// <summary>
		/// Gets or sets text.
		/// </summary>
		/// <remarks>
        /// <para>A value of empty string will be returned if the property value is not assigned and is expected to be empty.</para>
        /// </remarks>
		public string Text 
		{ 
			#region get
			get 
			{ 
                return _text; 
			} 
			#endregion // get
            #region set
            set
            {
                if (_text != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Text");
                
                    DataObjectImpl.SetValue(this, TextProperty, value, 
                        null, 
                        ref _text);
                }
            }
		    #endregion // set
        }
        #endregion // Text

		#endregion // Public

		#endregion // Properties
 
        #region Fields
        private string _text;
        #endregion // Fields
 
		#region Static Fields
		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="DropDownCommand.Text"/> property.
		/// </summary>
		public static readonly DataProperty TextProperty = DataProperty.Create(
			DropDownCommand.DataTypeInstance, 
			"Text", 
			typeof(string), 
			string.Empty, 
			DataPropertyFlags.None);
		#endregion // Static Fields
 
        #endregion // Members

        #endregion // Instance 
   }
}
