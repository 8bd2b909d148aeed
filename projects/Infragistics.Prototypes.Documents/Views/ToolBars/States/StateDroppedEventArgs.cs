using System;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	/// <summary>
	/// Event argument class containing information on state dropped event args
	/// </summary>
	public class StateDroppedEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are typed as object, so handlers must cast them to whatever the drag source
        /// and drop target actually are.
        /// </summary>
        private readonly object _source;
        private readonly object _target;

        /// <summary>
        /// Initializes a new instance of the <see cref="StateDroppedEventArgs"/> class.
        /// </summary>
        /// <param name="source">The source object to be dropped on the target.</param>
        /// <param name="target">The target object where the source object is dropped.</param>
        public StateDroppedEventArgs(object source, object target)
        {
            // Neither argument is checked, so either may be null and handlers should allow for
            // that.
            _source = source;
            _target = target;
        }

        /// <summary>
        /// Gets the source object to be dropped on the target.
        /// </summary>
        /// <value>The source object.</value>
        public object Source
        {
            get { return _source; }
        }

        /// <summary>
        /// Gets the target object on which the source will be dropped on.
        /// </summary>
        /// <value>The target object.</value>
        public object Target
        {
            get { return _target; }
        }
    }
}
