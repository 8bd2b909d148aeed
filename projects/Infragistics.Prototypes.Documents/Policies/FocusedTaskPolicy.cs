/*
 * Exposes the model target root as its single policy item only while the main tool's focused task
 * is exactly of the expected type, and no items otherwise. It listens for FocusedTaskChanged
 * between activation and deactivation. It raises a policy-items change only when that state flips,
 * passing both the new and the old arrays.
 */
using System.Collections.Generic;
using Infragistics.Designers;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using ItemPolicy = Infragistics.Designers.ItemPolicy;

namespace Infragistics.Prototypes.Documents.Policies
{
    /// <summary>
    /// Provides a policy for when an item is Root and
    /// the focused task on the main tool is a specified type.
    /// </summary>
    public class FocusedTaskPolicy : ItemPolicy
    {
        private readonly DesignerServices _services;
        private readonly System.Type _expectedFocusedTask;
        private DataObject[] _activeItems;

        public FocusedTaskPolicy(DesignerServices services, System.Type expectedFocusedTask)
        {
            _services = services;
            _expectedFocusedTask = expectedFocusedTask;
            _activeItems = DataObject.EmptyDataObjects;
        }

        public override IEnumerable<DataObject> PolicyItems
        {
            get { return _activeItems; }
        }

        public bool HasActiveItems
        {
            // Reference comparison against the shared empty array, which is the value _activeItems
            // holds whenever no items are active.
            get { return _activeItems != DataObject.EmptyDataObjects; }
        }

        protected override void OnActivated()
        {
            _services.MainTool.FocusedTaskChanged += ToolChanged;
        }

        protected override void OnDeactivated()
        {
            _services.MainTool.FocusedTaskChanged -= ToolChanged;
        }

        private void ToolChanged(object sender, System.EventArgs e)
        {
            var sceneViewTool = _services.MainTool.FocusedTask;
            // Exact type match, so a subclass of the expected task does not count.
            var isFocusedTask = sceneViewTool != null && sceneViewTool.GetType() == _expectedFocusedTask;
            // Skips notification when focus moves between tasks without changing the outcome.
            if (isFocusedTask != HasActiveItems)
            {
                var oldValue = _activeItems;
                _activeItems = isFocusedTask
                    ? new[] { _services.ModelTargetRoot }
                    : DataObject.EmptyDataObjects;
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _activeItems, oldValue));
            }
        }
    }
}
