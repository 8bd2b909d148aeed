using System.Collections.Generic;

using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// Fires off an item policy whenever the focused task is of a certain type.
    /// </summary>
    public class FocusedTaskPolicy : ItemPolicy
    {
        private readonly DesignerServices _services;
        private readonly System.Type _expectedFocusedTask;
        private DataObject[] _activeItems;

        /// <summary>
        /// Creates a <see cref="FocusedTaskPolicy"/>.
        /// </summary>
        /// <param name="services">The services from which to get access to the <see cref="ToolService"/>.</param>
        public FocusedTaskPolicy(DesignerServices services, System.Type expectedFocusedTask)
        {
            _services = services;
            _expectedFocusedTask = expectedFocusedTask;
            // This shared empty array is used as the "inactive" marker; HasActiveItems compares
            // against it by reference.
            _activeItems = DataObject.EmptyDataObjects;
        }

        /// <summary>
        /// Gets the policy items that are active at the time.
        /// </summary>
        public override IEnumerable<DataObject> PolicyItems { get { return _activeItems; } }

        /// <summary>
        /// Gets a value indicating whether this instance has active items; this allows to not call
        /// the <see cref="IEnumerable{DataObjects}"/> engine to know whether if it's empty or not.
        /// </summary>
        public bool HasActiveItems { get { return _activeItems != DataObject.EmptyDataObjects; } }

        /// <summary>
        /// Hooks up to the <see cref="IToolService"/>.
        /// </summary>
        protected override void OnActivated()
        {
            // Subscription starts only on activation, so the state is not recomputed until the
            // focused task next changes.
            _services.MainTool.FocusedTaskChanged += this.ToolChanged;
        }

        /// <summary>
        /// Unhooks from the <see cref="IToolService"/>.
        /// </summary>
        protected override void OnDeactivated()
        {
            _services.MainTool.FocusedTaskChanged -= this.ToolChanged;
        }
        
        /// <summary>
        /// Handles when the focused task of the main tool changes.
        /// </summary>
        /// <param name="sender">Source of the event invokation.</param>
        /// <param name="e">Event argument data.</param>
        private void ToolChanged(object sender, System.EventArgs e)
        {
            Task focusedTask = _services.MainTool.FocusedTask;
            // Exact type match: tasks derived from the expected type do not count.
            var newState = focusedTask != null && focusedTask.GetType() == _expectedFocusedTask;
            // An event is raised only on a transition between active and inactive, not on every
            // focus change.
            if (newState != HasActiveItems)
            {
                var oldValues = _activeItems;
                // When active, the single item is the model root, read at the moment of the
                // change.
                _activeItems = newState ? new[] {_services.ModelRoot} : DataObject.EmptyDataObjects;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldValues));
            }
        }
    }    
}
