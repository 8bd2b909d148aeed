/*
 * Keeps a registry of context menu providers per model object and shows one shared popup menu for
 * a selection. ShowContextMenu picks the providers registered for every selected model, activates
 * them, collects and orders their items, lets them update item status and opens the rendered menu
 * in the popup. Closing the rendered menu, a viewport change, running any menu action or
 * CleanAllContextMenus all just close the popup. Its Closed handler then unhooks the actions,
 * deactivates the active providers, stops listening to the viewport and raises MenuClosed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Services
{
    /// <summary>
    /// Exported through MEF as IContextMenuService and built with the importing constructor.
    /// </summary>
    [PartMetadata("Accessibility", "PrivateAsPublicPart")]
    [Export(typeof(IContextMenuService))]
    public class ContextMenuService : IContextMenuService
    {
        /// <summary>
        /// Maps each model to the providers registered for it; a key is removed as soon as its list
        /// empties.
        /// </summary>
        private readonly IDictionary<DataObject, List<ContextMenuProvider>> _modelContextMenuProvider;
        private readonly IMetadataServices _metadataServices;
        private readonly IContainerServices _containerServices;

        /// <summary>
        /// Holds the providers activated for the menu now shown; they are deactivated when the
        /// popup closes.
        /// </summary>
        private IEnumerable<ContextMenuProvider> _activeProviders;
        /// <summary>
        /// Created on the first show and reused for every later menu.
        /// </summary>
        private Popup _contextMenuPopup;
        private IViewportServices _viewportServices;

        public ContextMenu ActiveContextMenu
        {
            get { return _activeContextMenu; }
        }

        private ContextMenu _activeContextMenu;

        private IViewportServices ViewportServices
        {
            get
            {
                // Resolved from the container on first use rather than in the constructor.
                if (_viewportServices == null)
                {
                    _viewportServices = _containerServices.GetExportedValue<IViewportServices>();
                }
                return _viewportServices;
            }
        }

        [ImportingConstructor]
        public ContextMenuService(IMetadataServices metadataServices, IContainerServices containerServices)
        {
            _metadataServices = metadataServices;
            _containerServices = containerServices;
            _modelContextMenuProvider = new Dictionary<DataObject, List<ContextMenuProvider>>();
        }

        public bool HasContextMenu(DataObject model)
        {
            // True while at least one provider is registered for the model, since empty lists are
            // removed.
            return _modelContextMenuProvider.ContainsKey(model);
        }

        public bool IsAnyContextMenuOpen()
        {
            return _contextMenuPopup != null && _contextMenuPopup.IsOpen;
        }

        public void CleanAllContextMenus()
        {
            if (_contextMenuPopup != null)
            {
                _contextMenuPopup.IsOpen = false;
            }
        }

        public void RegisterContextMenu(DataObject model, ContextMenuProvider provider)
        {
            List<ContextMenuProvider> menuProviders;
            if (!_modelContextMenuProvider.TryGetValue(model, out menuProviders))
            {
                menuProviders = new List<ContextMenuProvider>();
                _modelContextMenuProvider.Add(model, menuProviders);
            }
            // A provider may be registered only once per model.
            DataContract.Assert(!menuProviders.Contains(provider), "!menuProviders.Contains(provider)");
            menuProviders.Add(provider);
        }

        public void UnregisterContextMenu(DataObject model, ContextMenuProvider provider)
        {
            // Unregistering a pair that was never registered does nothing.
            if (_modelContextMenuProvider.ContainsKey(model) && _modelContextMenuProvider[model].Contains(provider))
            {
                _modelContextMenuProvider[model].Remove(provider);
                if (_modelContextMenuProvider[model].Count == 0)
                {
                    _modelContextMenuProvider.Remove(model);
                }
            }
        }

        public void ShowContextMenu(IEnumerable<DataObject> models)
        {
            ShowContextMenu(models, null);
        }

        public void ShowContextMenu(IEnumerable<DataObject> models, Point? position)
        {
            // Example: with A registered to P1 and P2 and B only to P2, the models A and B give
            // just P2.
            var providersIntersection = GetProvidersIntersection(models);
            if (providersIntersection.Count > 0)
            {
                List<MenuItem> items = new List<MenuItem>();
                foreach (var provider in providersIntersection)
                {
                    // Each provider is activated with the whole selection before its Items are
                    // read.
                    provider.Activate(models);
                    items.AddRange(provider.Items);
                }
                if (items.Count > 0)
                {
                    _activeProviders = providersIntersection;
                    // All providers' items are merged and sorted by Index; OrderBy is stable, so
                    // items with equal indexes keep provider order.
                    ShowContextMenu(items.OrderBy(item => item.Index), position);
                }
            }
        }

        private void ShowContextMenu(IEnumerable<MenuItem> items, Point? position)
        {
            // Every active provider sees the full merged list and can adjust item status before
            // rendering.
            foreach (var provider in _activeProviders)
            {
                provider.UpdateItemsStatus(items);
            }

            IRenderedContextMenu contextMenu = GetContextMenuVisual(items);

            if (contextMenu != null)
            {
                if (_contextMenuPopup == null)
                {
                    _contextMenuPopup = new Popup();
                }

                _contextMenuPopup.Child = contextMenu.View;
                _contextMenuPopup.IsOpen = true;
                // Removing before adding keeps exactly one Closed subscription on the reused
                // popup.
                _contextMenuPopup.Closed -= OnContextMenuPopupClosed;
                _contextMenuPopup.Closed += OnContextMenuPopupClosed;

                // Without a position the popup opens at offset 0,0.
                if (position != null)
                {
                    _contextMenuPopup.VerticalOffset = position.Value.Y;
                    _contextMenuPopup.HorizontalOffset = position.Value.X;
                }
                else
                {
                    _contextMenuPopup.VerticalOffset = 0;
                    _contextMenuPopup.HorizontalOffset = 0;
                }

                contextMenu.Closed += OnRenderedContextMenuClosed;
                // Any viewport change while the menu is open closes it, and the popup's Closed
                // handler removes this subscription.
                ViewportServices.ViewportChanged += OnViewportChanged;
            }
        }

        private void OnRenderedContextMenuClosed(object sender, System.EventArgs e)
        {
            if (_contextMenuPopup != null)
            {
                _contextMenuPopup.IsOpen = false;
            }
        }

        private void OnViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            // This only closes the popup; the cleanup runs in OnContextMenuPopupClosed through
            // Popup.Closed.
            if (_contextMenuPopup != null)
            {
                _contextMenuPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Gets the context menu providers that are registered for ALL the selected items.
        /// </summary>
        private IList<ContextMenuProvider> GetProvidersIntersection(IEnumerable<DataObject> selectedModels)
        {
            // The first model's providers are the candidates, and each must also be registered for
            // every other model. The result keeps the first model's registration order.
            DataObject dataModel = selectedModels.FirstOrDefault();
            if (dataModel != null && _modelContextMenuProvider.TryGetValue(dataModel, out var providers))
            {
                List<ContextMenuProvider> selectedProviders = new List<ContextMenuProvider>();
                for (int i = 0; i < providers.Count; i++)
                {
                    var provider = providers[i];

                    bool isValid = true;
                    foreach (var item in selectedModels.Skip(1))
                    {
                        List<ContextMenuProvider> itemProviders;
                        if (!_modelContextMenuProvider.TryGetValue(item, out itemProviders) || !itemProviders.Contains(provider))
                        {
                            isValid = false;
                            break;
                        }
                    }

                    if (isValid)
                    {
                        selectedProviders.Add(provider);
                    }
                }

                return selectedProviders;
            }

            // An empty selection, or a first model with no registrations, gives an empty list.
            return DataPool.Empty<ContextMenuProvider>();

        }

        private void OnContextMenuPopupClosed(object sender, EventArgs e)
        {
            if (_activeContextMenu != null)
            {
                // Detaches from every action, including those nested in groups, so a menu that was
                // closed cannot close later popups.
                foreach (var item in _activeContextMenu.Items)
                    UnRegisterToItemActionExecuted(item);
                _activeContextMenu = null;
            }

            if( _activeProviders != null )
            {
                foreach (var provider in _activeProviders)
                {
                    provider.Deactivate();
                }
            }

            ViewportServices.ViewportChanged -= OnViewportChanged;

            if (MenuClosed != null)
            {
                // MenuClosed is raised with null event args.
                MenuClosed(this, null);
            }
        }

        private void OnMenuActionExecuted(object sender, MenuActionEventArgs e)
        {
            if (_contextMenuPopup != null)
            {
                _contextMenuPopup.IsOpen = false;
            }
        }

        private IRenderedContextMenu GetContextMenuVisual(IEnumerable<MenuItem> items)
        {
            foreach (var item in items)
            {
                RegisterToItemActionExecuted(item);
            }
            var metadata = _metadataServices.GeneralMetadata.ContextMenuRenderer;
            ContextMenu contetMenu = new ContextMenu(items);
            _activeContextMenu = contetMenu;
            // The ContextMenu is made active before its view is requested from the renderer in
            // general metadata. If the view is null, nothing is shown.
            return metadata.GetViewFor(contetMenu);
        }

        private void RegisterToItemActionExecuted(MenuItem menuItem)
        {
            var action = menuItem as MenuAction;
            if (action != null)
            {
                // Executing any action in the shown menu closes the popup.
                action.Execute += OnMenuActionExecuted;
            }

            var group = menuItem as MenuGroup;
            if (group != null)
            {
                // Recurses into groups so that nested actions are hooked too.
                foreach (var groupItem in group.Items)
                {
                    RegisterToItemActionExecuted(groupItem);
                }
            }
        }

        private void UnRegisterToItemActionExecuted(MenuItem menuItem)
        {
            var action = menuItem as MenuAction;
            if (action != null)
            {
                action.Execute -= OnMenuActionExecuted;
            }

            var group = menuItem as MenuGroup;
            if (group != null)
            {
                foreach (var groupItem in group.Items)
                {
                    UnRegisterToItemActionExecuted(groupItem);
                }
            }
        }

        public event EventHandler MenuClosed;
    }
}
