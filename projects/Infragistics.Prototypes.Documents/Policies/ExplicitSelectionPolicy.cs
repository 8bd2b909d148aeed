/*
 * Reports the current selection as policy items. With more than one object selected, every object
 * counts. With one or none, a polyline that is edited as a line is left out. The policy subscribes
 * to the Type property of selected polylines and adds or removes a polyline when that property
 * changes. Enable and Disable gate what is added, but removals are always reported.
 */
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Documents.Policies
{
    public class ExplicitSelectionPolicy : ItemPolicy
    {
        private readonly ISelectionServices _selectionServices;
        private bool _enabled = true;

        public ExplicitSelectionPolicy(ISelectionServices selectionServices)
        {
            _selectionServices = selectionServices;
        }

        /// <summary>
        /// Example: a selection of one polyline edited as a line gives an empty list, while the
        /// same polyline selected with a rectangle is included.
        /// </summary>
        public override IEnumerable<DataObject> PolicyItems
        {
            get
            {
                if (_selectionServices.Selection.Count > 1)
                {
                    return new List<DataObject>(_selectionServices.Selection);
                }
                return new List<DataObject>(_selectionServices.Selection
                                                              .Where(obj => !IsEditedAsLine(obj) && !IsJustCreated(obj)));
            }
        }

        /// <summary>
        /// Applies the single-selection filter whatever the selection size, and adds nothing while
        /// disabled.
        /// </summary>
        public void ActivateOnItem(DataObject obj)
        {
            if (_enabled && _selectionServices.Selection.Contains(obj) && !IsEditedAsLine(obj) && !IsJustCreated(obj))
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, new[] { obj }, DataObject.EmptyDataObjects));
            }
        }

        /// <summary>
        /// Unlike ActivateOnItem, this does not check _enabled.
        /// </summary>
        public void DeactivateItem(DataObject obj)
        {
            if (_selectionServices.Selection.Contains(obj) && !IsEditedAsLine(obj) && !IsJustCreated(obj))
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new[] { obj }));
            }
        }

        public void Enable()
        {
            _enabled = true;
            // An event is raised only if at least one item would be reported.
            if (_selectionServices.Selection.Count > 1 || _selectionServices.Selection.Any(obj => !IsEditedAsLine(obj) && !IsJustCreated(obj)))
            {
                OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, PolicyItems, DataObject.EmptyDataObjects));
            }
        }

        public void Disable()
        {
            _enabled = false;
            // Reports the current items as removed, even if they were never added.
            OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, PolicyItems));
        }

        /// <summary>
        /// Covers polylines selected at activation time. Later ones are tracked by
        /// OnSelectionChanged.
        /// </summary>
        protected override void OnActivated()
        {
            _selectionServices.SelectionChanged += OnSelectionChanged;
            foreach (var polyline in _selectionServices.Selection.OfType<Polyline>())
            {
                polyline.PropertyChanged += OnPropertyChanged;
            }
        }

        protected override void OnDeactivated()
        {
            _selectionServices.SelectionChanged -= OnSelectionChanged;
            foreach (var polyline in _selectionServices.Selection.OfType<Polyline>())
            {
                polyline.PropertyChanged -= OnPropertyChanged;
            }
        }

        /// <summary>
        /// Count reflects the selection after the change. Example: going from {A, P} to {P}, where
        /// P is a polyline edited as a line, reports A and P as removed, because P was an item
        /// while the selection held two objects.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (var polyline in e.RemovedItems.OfType<Polyline>())
            {
                polyline.PropertyChanged -= OnPropertyChanged;
            }
            foreach (var polyline in e.AddedItems.OfType<Polyline>())
            {
                polyline.PropertyChanged += OnPropertyChanged;
            }

            IEnumerable<DataObject> added;
            IEnumerable<DataObject> removed;

            if (_selectionServices.Selection.Count > 1)
            {
                added = e.AddedItems;
                removed = e.RemovedItems;
            }
            else
            {
                added = e.AddedItems.Where(obj => !IsEditedAsLine(obj) && !IsJustCreated(obj));
                if (_selectionServices.Selection.Any(IsEditedAsLine))
                {
                    // The selection has at most one object and Any found a match, so First is that
                    // polyline.
                    removed = new List<DataObject>(e.RemovedItems) { _selectionServices.Selection.First() };
                }
                else
                {
                    removed = e.RemovedItems;
                }
            }


            // While disabled, additions are dropped but removals are still reported.
            OnPolicyItemsChanged(new PolicyItemsChangedEventArgs(this, _enabled ? added : DataObject.EmptyDataObjects, removed));
        }

        private void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // A Type change can switch a polyline into or out of line editing, so it is added when
            // no longer edited as a line and removed otherwise.
            if (e.Property.Name == Polyline.TypeProperty.Name)
            {
                var polyline = sender as Polyline;
                if (_enabled)
                {
                    OnPolicyItemsChanged(polyline != null && !polyline.IsEditedAsLine()
                        ? new PolicyItemsChangedEventArgs(this, new List<DataObject> { polyline }, DataObject.EmptyDataObjects)
                        : new PolicyItemsChangedEventArgs(this, DataObject.EmptyDataObjects, new List<DataObject> { polyline }));
                }
            }
        }

        private bool IsEditedAsLine(DataObject dataObject)
        {
            var polyline = dataObject as Polyline;
            return polyline != null && polyline.IsEditedAsLine();
        }

        /// <summary>
        /// A line-edited polyline whose first segment has zero length. Segments is read only after
        /// IsEditedAsLine is true.
        /// </summary>
        private bool IsJustCreated(DataObject dataObject)
        {
            var polyline = dataObject as Polyline;
            return polyline != null && polyline.IsEditedAsLine() &&
                   Polyline.Distance(polyline.StartPoint, polyline.Segments[0].EndPoint) == 0;
        }
    }
}
