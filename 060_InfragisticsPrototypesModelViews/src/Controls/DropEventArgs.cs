/*
 * Event data that carries a source Control and a target Control. Both are fixed at construction
 * and exposed read-only, and the type is also registered as a native DataType.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;

    public class DropEventArgs : EventArgs
    {
        /// <summary>
        /// There are no null checks, so either argument is stored as given.
        /// </summary>
        public DropEventArgs(Control sourceControl, Control targetControl)
        {
            this._sourceControl = sourceControl;
            this._targetControl = targetControl;
        }

        public Control SourceControl
        {
            get { return this._sourceControl; }
        }

        public Control TargetControl
        {
            get { return this._targetControl; }
        }

        /// <summary>
        /// Represents the DataTypeInstance.
        /// </summary>
        public static readonly DataType DataTypeInstance = DataType.CreateNativeDataType(typeof(DropEventArgs));

        #region Fields
        private readonly Control _sourceControl;
        private readonly Control _targetControl;
        #endregion
    }
}
