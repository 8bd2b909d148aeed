namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using Infragistics.Models.Presentation;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;
	using Infragistics.Prototypes.Model.Design;

	// <summary>
	// Editable text control.
	// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class EditableText : Text
    {
		#region Type Definition

        #region public static readonly DataType DataTypeInstance = new DataType(...);
        /// <summary>
        /// <see cref="DataType"/> definition for the <see cref="EditableText"/> class.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Controls", // ns
            "EditableText", // name
            DataTypeKind.Object, // kind
            typeof(EditableText), // clrType
            typeof(Text), // extendedType
            null, // typeParameters
            delegate(DataType t) { return new EditableText(); }, // factory
            LoadTypeMembers); // loadMembers
        #endregion // DataTypeInstance

        #region private static void LoadTypeMembers(...)
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 6;
            collection.Add(TextProperty);
            collection.Add(AutoSizeProperty);
            collection.Add(AlignProperty);
            collection.Add(MultilineProperty);
            collection.Add(WatermarkProperty);
            collection.Add(TextChangedEvent);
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
            writer.WriteBool(AutoSizeProperty, _autoSize);
            writer.WriteObject(AlignProperty, _align);
            writer.WriteBool(MultilineProperty, _multiline);
            writer.WriteString(WatermarkProperty, _watermark);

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
                case 5:
                    if (prop == AlignProperty)
                        return this.Align;
                    break;
                case 8:
                    if (prop == AutoSizeProperty)
                        return this.AutoSize;
                    break;
                case 9:
                    if (prop == MultilineProperty)
                        return this.Multiline;
                    if (prop == WatermarkProperty)
                        return this.Watermark;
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
                case 5:
                    if (prop == AlignProperty) 
                    { 
                        this.Align = (System.Windows.TextAlignment) value; 
                        return; 
                    }
                    break;
                case 8:
                    if (prop == AutoSizeProperty) 
                    { 
                        this.AutoSize = (bool) value; 
                        return; 
                    }
                    break;
                case 9:
                    if (prop == MultilineProperty) 
                    { 
                        this.Multiline = (bool) value; 
                        return; 
                    }
                    if (prop == WatermarkProperty) 
                    { 
                        this.Watermark = (string) value; 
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

		#region protected static bool RemoveWhenUnselected(...)
		/// <summary>
        /// Method invoked to indicate whether the instance should be discarded when the current selection changed.
		/// </summary>
		/// <param name="obj">The object that is about to lose selection.</param>
		/// <returns><strong>True</strong> to remove the instance when lost selection; otherwise, <strong>false</strong>.</returns>
        /// <remarks>
		/// <para>This method is intended to be invoked by the design surface component.</para>
        /// </remarks>
		protected static bool RemoveWhenUnselected(DataObject obj)
		{
            EditableText instance = (EditableText) obj;

			return string.IsNullOrEmpty(instance.Text);
		}
		#endregion // RemoveWhenUnselected

        #region private static void LoadDefault(...)
        private static void LoadDefault(DataObject obj)
        {
            EditableText instance = (EditableText) obj;

            instance.Text = "Some text";
        }
        #endregion // LoadDefault

        #region private void OnTextPropertyChanged(...)
		private void OnTextPropertyChanged(string oldValue, string newValue)
        {
            this.Raise(TextChangedEvent, System.EventArgs.Empty);
        }

        #endregion // OnTextPropertyChanged

        #endregion // OnPropertyChanged

        #region Constructors

		#region public EditableText()
		/// <summary>
		/// Creates a new instance of the <see cref="EditableText"/> class.
		/// </summary>
        public EditableText()
		{
            this.Initialize();
        }
        #endregion // .ctor   

		#endregion // Constructors
 
        #region Members

        #region Methods

        #region private void Initialize()
        /// <summary>
		/// Initializes the state of the <see cref="EditableText"/> instance.
		/// </summary>
        private void Initialize()
        {
            this.Text = string.Empty;
            this.AutoSize = true;
            this.Align = System.Windows.TextAlignment.Left;
            this.Watermark = string.Empty;
        }
        #endregion // Initialize

        #endregion // Methods

		#region Events

        #region public event EventHandler<System.EventArgs> TextChanged
        /// <summary>
        /// String property changed.
        /// </summary>
        public event EventHandler<System.EventArgs> TextChanged
        {
            add { DataObjectImpl.Subscribe(this, TextChangedEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        #endregion // TextChanged 

		#endregion // Events

		#region Properties

		#region Public

		#region public string Text { get; set; }
		/// <summary>
		/// Gets or sets the text to display.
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
                        this.OnTextPropertyChanged, 
                        ref _text);
                }
            }
		    #endregion // set
        }
        #endregion // Text

		#region public bool AutoSize { get; set; }
		/// <summary>
		/// Gets or sets whether the height of the text should be same as the height required to show the text without any wrapping or scroll bars based on the font settings.
		/// </summary>
        /// <remarks>
        /// <para>If a value is not set for this property and the underlying property value has not been serialized the default value when accessed for the first time will be true.</para>
        /// <para>A <see cref="PropertyChangedEventArgs"/> instance will be passed to <see cref="DataObject.OnPropertyChanged"/> with old and new values.</para>
        /// </remarks>
		public bool AutoSize 
		{ 
			#region get
			get 
            { 
                return _autoSize; 
            } 
			#endregion // get
			#region set
            set 
            { 
                if (_autoSize != value) 
                {
                    DataObjectImpl.SetValue(this, AutoSizeProperty, value, 
                        null, 
                        ref _autoSize);
                }
                
            } 
			#endregion // set
        }
        #endregion // AutoSize

		#region public System.Windows.TextAlignment Align { get; set; }
		/// <summary>
		/// Gets or sets the alignment of the text.
		/// </summary>
        /// <remarks>
        /// <para>If a value is not set for this property and the underlying property value has not been serialized the alignment of the text is Left by default.</para>
        /// <para>A <see cref="PropertyChangedEventArgs"/> instance will be passed to <see cref="DataObject.OnPropertyChanged"/> with old and new values.</para>
        /// </remarks>
		public System.Windows.TextAlignment Align 
		{ 
			#region get
			get 
            { 
                return _align; 
            } 
			#endregion // get
			#region set
            set 
            { 
                if (_align != value) 
                {
                    DataObjectImpl.SetValue(this, AlignProperty, value, 
                        null, 
                        ref _align);
                }
                
            } 
			#endregion // set
        }
        #endregion // Align

		#region public bool Multiline { get; set; }
		/// <summary>
		/// Gets or sets whether the text is multiline or singleline.
		/// </summary>
        /// <remarks>
        /// <para>If a value is not set for this property and the underlying property value has not been serialized the default value when accessed for the first time will be false.</para>
        /// <para>A <see cref="PropertyChangedEventArgs"/> instance will be passed to <see cref="DataObject.OnPropertyChanged"/> with old and new values.</para>
        /// </remarks>
		public bool Multiline 
		{ 
			#region get
			get 
            { 
                return _multiline; 
            } 
			#endregion // get
			#region set
            set 
            { 
                if (_multiline != value) 
                {
                    DataObjectImpl.SetValue(this, MultilineProperty, value, 
                        null, 
                        ref _multiline);
                }
                
            } 
			#endregion // set
        }
        #endregion // Multiline

		#region public string Watermark { get; set; }
		/// <summary>
		/// Gets or sets the watermark text of the text.
		/// </summary>
		/// <remarks>
        /// <para>A value of empty string will be returned if the property value is not assigned and is expected to be empty.</para>
        /// </remarks>
		public string Watermark 
		{ 
			#region get
			get 
			{ 
                return _watermark; 
			} 
			#endregion // get
            #region set
            set
            {
                if (_watermark != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Watermark");
                
                    DataObjectImpl.SetValue(this, WatermarkProperty, value, 
                        null, 
                        ref _watermark);
                }
            }
		    #endregion // set
        }
        #endregion // Watermark

		#endregion // Public

		#endregion // Properties
 
        #region Fields
        private string _text;
        private bool _autoSize;
        private System.Windows.TextAlignment _align;
        private bool _multiline;
        private string _watermark;
        #endregion // Fields
 
		#region Static Fields
		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="EditableText.Text"/> property.
		/// </summary>
		public static readonly DataProperty TextProperty = DataProperty.Create(
			EditableText.DataTypeInstance, 
			"Text", 
			typeof(string), 
			string.Empty, 
			DataPropertyFlags.None);

		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="EditableText.AutoSize"/> property.
		/// </summary>
		public static readonly DataProperty AutoSizeProperty = DataProperty.Create(
			EditableText.DataTypeInstance, 
			"AutoSize", 
			typeof(bool), 
			true, 
			DataPropertyFlags.None);

		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="EditableText.Align"/> property.
		/// </summary>
		public static readonly DataProperty AlignProperty = DataProperty.Create(
			EditableText.DataTypeInstance, 
			"Align", 
			Infragistics.Prototypes.Model.Views.Primitives.TextAlignmentDataType.Instance, 
			System.Windows.TextAlignment.Left, 
			DataPropertyFlags.None);

		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="EditableText.Multiline"/> property.
		/// </summary>
		public static readonly DataProperty MultilineProperty = DataProperty.Create(
			EditableText.DataTypeInstance, 
			"Multiline", 
			typeof(bool), 
			false, 
			DataPropertyFlags.None);

		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="EditableText.Watermark"/> property.
		/// </summary>
		public static readonly DataProperty WatermarkProperty = DataProperty.Create(
			EditableText.DataTypeInstance, 
			"Watermark", 
			typeof(string), 
			string.Empty, 
			DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataEvent"/> definition for <see cref="TextChanged"/> event.
        /// </summary>
        public static readonly DataEvent TextChangedEvent = DataEvent.Create<System.EventArgs>(EditableText.DataTypeInstance, "TextChanged");

        static EditableText()
        {
            // Metadata
            #region EditableText
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            {
                #region DesignMetadata : DataType
                var metadata = new DesignMetadata();

                metadata.Width = double.NaN;
                metadata.Height = double.NaN;
                metadata.LoadDefault = LoadDefault;
                metadata.RemoveWhenUnselected = RemoveWhenUnselected;
                metadata.ControlName = "Editable Text";

                var searchTerms = metadata.SearchTerms;
                searchTerms.Capacity = 3;
                searchTerms.Add("Textbox");
                searchTerms.Add("Text Input");
                searchTerms.Add("Text Field");

                metadata.DisplayInToolbox = false;

                DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
                #endregion // DesignMetadata
            }
            #endregion // EditableText
        }

		#endregion // Static Fields
 
        #endregion // Members

        #endregion // Instance 
   }
}
