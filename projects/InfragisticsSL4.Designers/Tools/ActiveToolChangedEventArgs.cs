using System;

namespace Infragistics.Designers.Tools
{
    /// <summary>
    ///  Contains information about an active tool changed.
    /// </summary>
    public class ActiveToolChangedEventArgs : EventArgs
    {
        #region Members
        private readonly Tool _oldTool;
        private readonly Tool _newTool;
        #endregion // Members

        #region Constructors

        /// <summary>
        /// Internal, so subscribers receive these arguments but cannot create them outside this
        /// assembly.
        /// </summary>
        internal ActiveToolChangedEventArgs(Tool oldTool, Tool newTool)
        {
            _oldTool = oldTool;
            _newTool = newTool;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the old active tool.
        /// </summary>
        public Tool OldTool
        {
            get { return _oldTool; }
        }

        /// <summary>
        /// Gets the new active tool.
        /// </summary>
        public Tool NewTool
        {
            get { return _newTool; }
        }

        #endregion
    }
}
