/*
 * Keeps a DataObjectTree in step with the model-view service's visual tree events once Register
 * subscribes to them. A model whose Tree.Add returns null is held in a pending list until a root
 * model arrives, when the held elements are retried. Removals drop the model from the tree or, if
 * it never got there, from the pending list. Subclasses react through OnNodeAdded and
 * OnNodeRemoved, which run only for models that actually reach or leave the tree.
 */
using System.Collections.Generic;
using System.Windows;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Services
{
    public abstract class DataObjectTreeManager
    {
        private readonly DataObjectTree _tree;

        /// <summary>
        /// Events whose model could not be attached yet, retried in OnRootModelAddedToVisualTree.
        /// </summary>
        private readonly List<RenderedViewEventArgs> _unrootedElements;
        private readonly IModelViewServices _modelViewServices;
        private readonly INotifyChangesService _notifyChangesService;

        protected DataObjectTreeManager(INotifyChangesService notifyChangesService, IModelViewServices modelViewServices, IDataObjectParentResolver parentResolver, IDataObjectBoundsResolver boundsResolver)
        {
            _notifyChangesService = notifyChangesService;
            _modelViewServices = modelViewServices;
            _tree = new DataObjectTree(notifyChangesService, parentResolver, boundsResolver);
            _unrootedElements = new List<RenderedViewEventArgs>();
        }

        public DataObjectTree Tree
        {
            get { return _tree; }
        }

        public IModelViewServices ModelViewServices
        {
            get { return _modelViewServices; }
        }

        /// <summary>
        /// Nothing is tracked until this runs; each call adds the three handlers again.
        /// </summary>
        public void Register()
        {
            _modelViewServices.RootModelAddedToVisualTree += OnRootModelAddedToVisualTree;
            _modelViewServices.ModelAddedToVisualTree += OnModelAddedToVisualTree;
            _modelViewServices.ModelRemovedFromVisualTree += OnModelRemovedFromVisualTree;
        }

        protected virtual void OnNodeAdded(DataObjectTreeNode node)
        {
        }

        protected virtual void OnNodeRemoved(DataObjectTreeNode node, DataObject model)
        {
        }

        private void OnRootModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            int i = 0;
            while (i < _unrootedElements.Count)
            {
                // The third argument is true only for the held element whose model is the root
                // just added.
                DataObjectTreeNode node = _tree.Add(_unrootedElements[i].DataObject, (FrameworkElement) _unrootedElements[i].UIElement, _unrootedElements[i].DataObject == e.DataObject);

                if (node != null)
                {
                    OnNodeAdded(node);
                    _unrootedElements.RemoveAt(i);
                    // Start over so held elements earlier in the list can attach to this node.
                    i = 0;
                }
                else
                {
                    // The index advances only on failure; a success restarts the scan.
                    i++;
                }
            }

            // The change notification for the root model runs once, after the retry loop.
            _notifyChangesService.Update(e.DataObject);
        }

        private void OnModelAddedToVisualTree(object sender, RenderedViewEventArgs args)
        {
            // A null node means the model could not be attached yet, so the event is kept for
            // retry.
            DataObjectTreeNode node = Tree.Add(args.DataObject, (FrameworkElement) args.UIElement, false);
            if (node == null)
            {
                _unrootedElements.Add(args);
            }
            else
            {
                OnNodeAdded(node);
            }
        }

        private void OnModelRemovedFromVisualTree(object sender, RenderedViewEventArgs args)
        {
            DataObjectTreeNode node;
            // Models that never reached the tree get no OnNodeRemoved; only their pending entry is
            // dropped.
            if (!Tree.Remove(args.DataObject, out node))
            {
                // If unrooted, remove.
                for (int i = 0; i < _unrootedElements.Count; i++)
                {
                    if (_unrootedElements[i].DataObject == args.DataObject)
                    {
                        _unrootedElements.RemoveAt(i);
                    }
                }

                return;
            }

            OnNodeRemoved(node, args.DataObject);
        }
    }
}
