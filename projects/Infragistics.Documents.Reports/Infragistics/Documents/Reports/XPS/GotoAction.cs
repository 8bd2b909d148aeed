/*
 * Action that jumps to a Target inside the document; the target is fixed at construction.
 */
using System;


namespace Infragistics.Documents.Reports.XPS
{
    internal class GotoAction : Action
    {
        #region Fields

        private Target _target;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// A null target is rejected, so Target never returns null.
        /// </summary>
        public GotoAction(Target target)
        {
            if (target == null)
                throw new ArgumentNullException("target");

            _target = target;
        }

        #endregion // Constructor

        #region Properties

        #region Public

        public override ActionType Type
        {
            get { return ActionType.Goto; }
        }

        public Target Target
        {
            get { return _target; }
        }

        #endregion // Public

        #endregion // Properties
    }
}
