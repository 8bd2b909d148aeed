namespace Infragistics.Prototypes.Model.Views.Controls
{
	using System;
	using Infragistics.Models.Presentation;
	using Infragistics.Models.Data;

	// <summary>
	// Drop event arguments.
	// </summary>
    public class DropEventArgs : EventArgs
    {
		#region Type Definition
        /// <summary>
        /// Definition
        /// </summary>
        public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(DropEventArgs));
		#endregion // Type Definition

        #region Instance

        #region Constructors

		#region public DropEventArgs(...)
		/// <summary>
		/// Creates a new instance of the <see cref="DropEventArgs"/> class.
		/// </summary>
        public DropEventArgs(Control sourceControl, Control targetControl)
        {
            // No null check is made, so either control may be null; the values are fixed here for
            // the life of the arguments.
            _sourceControl = sourceControl;
            _targetControl = targetControl;
        }
        #endregion // .ctor   

		#endregion // Constructors
 
        #region Members

        #region Methods
		#endregion // Methods

		#region Properties

		#region Public

		#region public Control SourceControl { get; }
		/// <summary>
		/// Gets the source control which is dropped.
		/// </summary>
		/// <remarks>
		/// <para>A value of null will be returned if the property value is not assigned.</para>
		/// </remarks>
		public Control SourceControl 
		{ 
			#region get
			// Returns exactly what the constructor received, which is null when no source was
			// passed.
			get 
			{ 
				return _sourceControl; 
			} 
			#endregion // get
		}
		#endregion // SourceControl

		#region public Control TargetControl { get; }
		/// <summary>
		/// Gets the target control where the source control was dropped.
		/// </summary>
		/// <remarks>
		/// <para>A value of null will be returned if the property value is not assigned.</para>
		/// </remarks>
		public Control TargetControl 
		{ 
			#region get
			// For DropOverItem this is the item the source was dropped on; for DropOverControl it
			// is the target control.
			get 
			{ 
				return _targetControl; 
			} 
			#endregion // get
		}
		#endregion // TargetControl

		#endregion // Public

		#endregion // Properties
 
        #region Fields
		/// <summary>
		/// Both fields are readonly and set only in the constructor, so every handler of one raised
		/// drop event sees the same pair of controls.
		/// </summary>
		private readonly Control _sourceControl;
		private readonly Control _targetControl;
        #endregion // Fields
 
        #endregion // Members

        #endregion // Instance 
   }
}
