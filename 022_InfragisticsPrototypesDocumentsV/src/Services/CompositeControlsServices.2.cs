/*
 * Tracks which controls belong to the same composite control, grouping them by the composite key
 * stored on each part. Register must run first: it resolves the selection, highlight and
 * model-view services and subscribes to the visual-tree add and remove events. Those events fill
 * and empty _compositeControlElements and hand each part the shared list of its group. The
 * selection, move and paste helpers then use that map so a composite's parts are selected
 * together, are not moved into containers that fail to enclose their other parts, and are rekeyed
 * or dropped when pasted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public partial class CompositeControlsServices
    {
        private readonly IContainerServices _containerServices;
        /// <summary>
        /// Maps each composite key to the list of its parts currently in the visual tree.
        /// </summary>
        private readonly Dictionary<string, List<Control>> _compositeControlElements = new Dictionary<string, List<Control>>();

        private HighlightServices _highlightServices;
        private ISelectionServices _selectionServices;
        private IModelViewServices _modelViewServices;
        private TreeServices _treeServices;

        public CompositeControlsServices(IContainerServices containerServices)
        {
            _containerServices = containerServices;
        }

        public TreeServices TreeServices
        {
            // Resolved from the container on first use and reused afterwards.
            get { return _treeServices ?? (_treeServices = _containerServices.GetExportedValue<TreeServices>()); }
        }


        public void Register()
        {
            _selectionServices = _containerServices.GetExportedValue<ISelectionServices>();
            _highlightServices = _containerServices.GetExportedValue<HighlightServices>();
            _modelViewServices = _containerServices.GetExportedValue<IModelViewServices>();

            _selectionServices.SelectionChanged += SelectionServicesSelectionChanged;
            _modelViewServices.ModelAddedToVisualTree += ModelAddedToVisualTree;
            _modelViewServices.ModelRemovedFromVisualTree += ModelRemovedFromVisualTree;
        }

        internal void AddAllPartsOfCompositesToSelection(List<DataObject> selection)
        {
            // Parts come from the selected objects themselves or from objects reached through
            // them; see GetCompositeControlParts.
            var parts = GetCompositeControlParts(selection).ToList();

            var keys = parts.Select(part => CompositeControl.GetKey(part as DataObject)).Distinct();

            foreach (var key in keys)
            {
                var partsWithKey = parts.Where(part => CompositeControl.GetKey(part as DataObject) == key)
                    .OfType<DataObject>()
                    .ToList();

                // if _compositeControlElements doesn't contain all the parts with the main control key...
                if (_compositeControlElements.ContainsKey(key))
                    if (_compositeControlElements[key].Count != partsWithKey.Count)
                    {
                        // Adds only the registered parts that are not already selected, so a
                        // composite with two of its three parts selected gains the third.
                        foreach (var c in _compositeControlElements[key].Where(part => !partsWithKey.Contains(part)))
                            selection.Add(c);
                    }
            }
        }

        internal bool CanMoveObjectsToContainer(IEnumerable<DataObject> objectsToMove, Control container)
        {
            var parts = objectsToMove.OfType<ICompositeControlPart>().ToList();
            if (parts.Count == 0)
                return true;

            // These are the moving parts whose composite still has members outside the moved set.
            var parentsOfMovingParts = parts.Where(p => p.CompositeParts != null && p.CompositeParts.Any(cp => parts.Contains((ICompositeControlPart)cp)==false)).ToList();
            if (parentsOfMovingParts.Count == 0)
                return true;

            // Checks every part that is left behind, and a single failed check refuses the whole
            // move.
            foreach (var parent in parentsOfMovingParts)
                foreach (var part in parent.CompositeParts.Where(cp => parts.Contains((ICompositeControlPart)cp)==false))
                {
                    // if part is ancestor of container, don't allow moving to descendant
                    if (part.IsAncestorOf(container)) 
                        return false;

                    // if container doesn't enclose the part, don't allow moving
                    if (!TreeServices.Tree.GetBounds(container).Contains(TreeServices.Tree.GetBounds(part)))
                        return false;
                }
            return true;
        }

        internal void ProcessControlsForPastingInSurface(IList<DataObject> insertedElements)
        {
            var parts = GetCompositeControlParts(insertedElements).ToList();
            // A key already present in the map means the pasted parts are copies of a composite
            // that is already on the surface.
            var keys = parts.Select(part => CompositeControl.GetKey(part as DataObject)).Distinct().ToList();
            foreach (var key in keys)
            {
                if (_compositeControlElements.ContainsKey(key))
                {
                    var newKey = Guid.NewGuid().ToString();
                    var ccParts = parts.Where(part => CompositeControl.GetKey(part as DataObject) == key).ToList();

                    bool found = false;
                    foreach (var part in ccParts)
                    {
                        // If any pasted part reports that its other parts are missing from the
                        // pasted set, the whole group with this key is removed from the paste
                        // instead of being rekeyed.
                        if (!part.OtherPartsPresentIn(ccParts))
                        {
                            foreach (var p in ccParts.ToList())
                                insertedElements.Remove((DataObject)p);
                            found = true;
                            break;
                        }
                    }
                    // Complete groups get one fresh GUID key shared by all their parts, so they
                    // register as a composite separate from the original.
                    if (!found)
                        foreach (var part in ccParts)
                            CompositeControl.SetKey(part as DataObject, newKey);
                }
            }
        }

        private void ModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            ICompositeControlPart part = e.DataObject as ICompositeControlPart;
            if (part == null)
                return;

            var key = CompositeControl.GetKey(e.DataObject);

            // A part without a key is registered later, when PartPropertyChanged sees a key being
            // set.
            if (key == string.Empty)
            {
                e.DataObject.PropertyChanged += PartPropertyChanged;
                return;
            }
            ProcessNewCompositeControlPart(e.DataObject, key);
        }

        private void ModelRemovedFromVisualTree(object sender, RenderedViewEventArgs e)
        {
            ICompositeControlPart part = e.DataObject as ICompositeControlPart;
            if (part == null)
                return;

            var key = CompositeControl.GetKey(e.DataObject);

            if (key == string.Empty)
                return;

            var compositeControlKey = string.Empty;

            // When the part's current key is not in the map, every group is searched for the
            // object itself.
            if (_compositeControlElements.ContainsKey(key))
                compositeControlKey = key;
            else
                foreach (var ccKey in _compositeControlElements.Keys)
                {
                    var parts = _compositeControlElements[ccKey];
                    if (parts.Contains<DataObject>(e.DataObject))
                    {
                        compositeControlKey = ccKey;
                        break;
                    }
                }

            if (string.IsNullOrEmpty(compositeControlKey))
                return;

            _compositeControlElements[compositeControlKey].Remove((Control)e.DataObject);
            // An emptied group is removed, so the map only holds keys that still have parts
            // present.
            if (_compositeControlElements[compositeControlKey].Count == 0)
                _compositeControlElements.Remove(compositeControlKey);

            e.DataObject.PropertyChanged -= PartPropertyChanged;
        }

        private void PartPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property != CompositeControl.KeyExtensionProperty)
                return;

            var part = (DataObject)sender;

            // Moves the part from its old group to its new one; an emptied old group is dropped,
            // and setting an empty key only removes the part.
            if (!string.IsNullOrEmpty(e.OldValue.ToString()) && _compositeControlElements.ContainsKey(e.OldValue.ToString()))
            {
                _compositeControlElements[e.OldValue.ToString()].Remove(part as Control);
                if (_compositeControlElements[e.OldValue.ToString()].Count == 0)
                    _compositeControlElements.Remove(e.OldValue.ToString());
            }
            if (!string.IsNullOrEmpty(e.NewValue.ToString()))
                ProcessNewCompositeControlPart(part, e.NewValue.ToString());
        }

        private void ProcessNewCompositeControlPart(DataObject part, string compositeControlKey)
        {
            var ccpart = (ICompositeControlPart)part;
            List<Control> elements;
            if (!_compositeControlElements.TryGetValue(compositeControlKey, out elements))
            {
                elements = new List<Control>();
                _compositeControlElements.Add(compositeControlKey, elements);
            }
            elements.Add((Control)part);
            // Every part of this key gets the same list instance, so parts added to the key later
            // also appear in each part's CompositeParts.
            ccpart.CompositeParts = elements;
        }

        private static IEnumerable<ICompositeControlPart> GetCompositeControlParts(IEnumerable<DataObject> elements)
        {
            foreach (var dataObject in elements)
            {
                // An object that is not a part itself contributes the parts that GetObjects
                // returns for weak properties and the parent-element property.
                if (dataObject is ICompositeControlPart)
                    yield return (ICompositeControlPart)dataObject;
                else
                    foreach (var part in dataObject.GetObjects(property => property.IsWeak || property == ViewElement.ParentElementProperty).OfType<ICompositeControlPart>())
                        yield return part;
            }
        }
    }
}
