namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using Infragistics.Models.Presentation;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Serialization;

	// <summary>
	// Drop target.
	// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DropTarget : Control
    {
		#region Type Definition

        #region public static readonly DataType DataTypeInstance = new DataType(...);
        /// <summary>
        /// <see cref="DataType"/> definition for the <see cref="DropTarget"/> class.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model.Views.Controls", // ns
            "DropTarget", // name
            DataTypeKind.Object, // kind
            typeof(DropTarget), // clrType
            typeof(Control), // extendedType
            null, // typeParameters
            delegate(DataType t) { return new DropTarget(); }, // factory
            LoadTypeMembers); // loadMembers
        #endregion // DataTypeInstance

        #region private static void LoadTypeMembers(...)
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 5;
            collection.Add(ControlProperty);
            collection.Add(DoDropOverItemAction);
            collection.Add(DoDropOverControlAction);
            collection.Add(DropOverItemEvent);
            collection.Add(DropOverControlEvent);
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
            writer.WriteString(ControlProperty, _control);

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
                case 7:
                    if (prop == ControlProperty)
                        return this.Control;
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
                case 7:
                    if (prop == ControlProperty) 
                    { 
                        this.Control = (string) value; 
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

		#region public DropTarget()
		/// <summary>
		/// Creates a new instance of the <see cref="DropTarget"/> class.
		/// </summary>
        public DropTarget()
		{
            this.Initialize();
        }
        #endregion // .ctor   

		#endregion // Constructors
 
        #region Members

        #region Methods

        #region private void Initialize()
        /// <summary>
		/// Initializes the state of the <see cref="DropTarget"/> instance.
		/// </summary>
        private void Initialize()
        {
            this.Control = string.Empty;
        }
        #endregion // Initialize

        #region private void PerformDoDropOverItem(...)
        private void PerformDoDropOverItem(Control sourceItem, Control targetItem)
        {
            this.Raise(DropOverItemEvent, new DropEventArgs(sourceItem, targetItem));
        }
        #endregion // PerformDoDropOverItem

        #region private void PerformDoDropOverControl(...)
        private void PerformDoDropOverControl(Control sourceItem, Control target)
        {
            this.Raise(DropOverControlEvent, new DropEventArgs(sourceItem, target));
        }
        #endregion // PerformDoDropOverControl

        #endregion // Methods

		#region Actions

		#region public void DoDropOverItem(...)
		/// <summary>
		/// Performs drop over item operator.
		/// </summary>
		/// <param name="sourceItem"><see cref="Control"/> instance.</param>
		/// <param name="targetItem"><see cref="Control"/> instance.</param>
        public void DoDropOverItem(Control sourceItem, Control targetItem)
        {
            DataObjectImpl.Invoke(this, DoDropOverItemAction, 
                new Action<Control, Control>(PerformDoDropOverItem), 
                sourceItem, targetItem);
        }

        #endregion // DoDropOverItem

        #region public void DoDropOverControl(...)
		/// <summary>
		/// Performs drop over control operator.
		/// </summary>
		/// <param name="sourceItem"><see cref="Control"/> instance.</param>
		/// <param name="target"><see cref="Control"/> instance.</param>
        public void DoDropOverControl(Control sourceItem, Control target)
        {
            DataObjectImpl.Invoke(this, DoDropOverControlAction, 
                new Action<Control, Control>(PerformDoDropOverControl), 
                sourceItem, target);
        }

        #endregion // DoDropOverControl

		#endregion // Actions

		#region Events

        #region public event EventHandler<DropEventArgs> DropOverItem
        /// <summary>
        /// Raises when drop over item operation is performed.
        /// </summary>
        public event EventHandler<DropEventArgs> DropOverItem
        {
            add { DataObjectImpl.Subscribe(this, DropOverItemEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        #endregion // DropOverItem 

        #region public event EventHandler<DropEventArgs> DropOverControl
        /// <summary>
        /// Raises when drop over control operation is performed.
        /// </summary>
        public event EventHandler<DropEventArgs> DropOverControl
        {
            add { DataObjectImpl.Subscribe(this, DropOverControlEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        #endregion // DropOverControl 

		#endregion // Events

		#region Properties

		#region Public

		#region public string Control { get; set; }
		/// <summary>
		/// Gets or sets control.
		/// </summary>
		/// <remarks>
        /// <para>A value of empty string will be returned if the property value is not assigned and is expected to be empty.</para>
        /// </remarks>
		public string Control 
		{ 
			#region get
			get 
			{ 
                return _control; 
			} 
			#endregion // get
            #region set
            set
            {
                if (_control != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Control");
                
                    DataObjectImpl.SetValue(this, ControlProperty, value, 
                        null, 
                        ref _control);
                }
            }
		    #endregion // set
        }
        #endregion // Control

		#endregion // Public

		#endregion // Properties
 
        #region Fields
        private string _control;
        #endregion // Fields
 
		#region Static Fields
		/// <summary>
		/// <see cref="DataProperty"/> definition for <see cref="DropTarget.Control"/> property.
		/// </summary>
		public static readonly DataProperty ControlProperty = DataProperty.Create(
			DropTarget.DataTypeInstance, 
			"Control", 
			typeof(string), 
			string.Empty, 
			DataPropertyFlags.None);

        /// <summary>
        /// <see cref="DataEvent"/> definition for <see cref="DropOverItem"/> event.
        /// </summary>
        public static readonly DataEvent DropOverItemEvent = DataEvent.Create<DropEventArgs>(DropTarget.DataTypeInstance, "DropOverItem");

        /// <summary>
        /// <see cref="DataEvent"/> definition for <see cref="DropOverControl"/> event.
        /// </summary>
        public static readonly DataEvent DropOverControlEvent = DataEvent.Create<DropEventArgs>(DropTarget.DataTypeInstance, "DropOverControl");

        /// <summary>
        /// <see cref="DataAction"/> definition for <see cref="DoDropOverItem"/> action.
        /// </summary>
        public static readonly DataAction DoDropOverItemAction = new DataAction(
            DropTarget.DataTypeInstance, 
            "DoDropOverItem", 
            new Type[] { typeof(Control), typeof(Control) }, 
            delegate(DataObject t, object[] args) { ((DropTarget) t).PerformDoDropOverItem((Control) args[0], (Control) args[1]); }, 
            DropOverItemEvent);

        /// <summary>
        /// <see cref="DataAction"/> definition for <see cref="DoDropOverControl"/> action.
        /// </summary>
        public static readonly DataAction DoDropOverControlAction = new DataAction(
            DropTarget.DataTypeInstance, 
            "DoDropOverControl", 
            new Type[] { typeof(Control), typeof(Control) }, 
            delegate(DataObject t, object[] args) { ((DropTarget) t).PerformDoDropOverControl((Control) args[0], (Control) args[1]); }, 
            DropOverControlEvent);

		#endregion // Static Fields
 
        #endregion // Members

        #endregion // Instance 
   }
}
