/*
 * Attaches design-time features (adorners and context menus) to model objects while their views
 * sit in the model view layer, and detaches them when those views leave. View add and remove
 * events feed RegisterPolicies and CleanPolicies. These map each feature provider from type
 * metadata to an ItemPolicy, keep one policy instance per policy type, and record which providers
 * apply to each (item, policy) pair. A provider is loaded only while its policy lists the item;
 * policy and surrogate change events then load or unload providers for recorded pairs. Metadata
 * changes re-merge adorner providers for models that already have adorners, and InitializeVisual
 * wires the layers and view events, so nothing is attached before it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Infragistics.Designers.Features;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Metadata;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;

namespace Infragistics.Designers
{
    /// <summary>
    /// Exported for MEF composition under its own type and tagged with Accessibility=Private part
    /// metadata; the importing constructor below receives its services from the container.
    /// </summary>
    [Export]
    [PartMetadata("Accessibility", "Private")]
    internal sealed class FeatureManager : IDisposable
    {
        /// <summary>
        /// Adorners added to the layer for each (model, adorner provider) pair, copied when the
        /// provider is activated; a pair's presence also marks that provider as active for that
        /// model.
        /// </summary>
        readonly Dictionary<PairKey<DataObject, AdornerProvider>, List<IAdorner>> _adornersModelMapping;
        /// <summary>
        /// One activated policy per policy type, shared by all models; CleanPolicies drops an entry
        /// and deactivates the policy once no (item, policy) key in _policyFeatureProviders refers
        /// to it.
        /// </summary>
        readonly Dictionary<Type, ItemPolicy> _instantiatedPolicies;
        /// <summary>
        /// Feature providers recorded for each (item, policy) pair, whether or not the policy
        /// currently lists the item; policy change events look up this map to decide what to load
        /// or unload.
        /// </summary>
        readonly Dictionary<PairKey<DataObject, ItemPolicy>, List<FeatureProvider>> _policyFeatureProviders;
        /// <summary>
        /// Surrogate policies used while registering each model, kept so cleanup can find the keys
        /// recorded for that model's surrogate items.
        /// </summary>
        readonly Dictionary<DataObject, List<ItemPolicy>> _surrogatePolicies;
        readonly IMetadataServices _metadataManager;
        readonly IContainerServices _containerServices;
        readonly IContainerManager _containerManager;
        readonly IContextMenuService _contextMenuService;
        /// <summary>
        /// The view element currently registered for each model, used to ignore repeated add events
        /// and removal events coming from an older view.
        /// </summary>
        readonly Dictionary<DataObject, UIElement> _attached;

        /// <summary>
        /// Set by InitializeVisual; both layers stay null until then.
        /// </summary>
        IModelViewLayer _modelViewLayer;
        IAdornerLayer _adornerLayer;
        /// <summary>
        /// Set by Dispose; it stops new attachment on view additions and policy additions, while
        /// removals still unload features.
        /// </summary>
        bool _isDisposed;

        [ImportingConstructor]
        internal FeatureManager(IContainerManager containerManager, IMetadataServices metadataServices,
            IContextMenuService contextMenuService, IModelServices modelServices)
        {
            // Policies are created and activated through the public container, while the layers
            // are taken from the private container in InitializeVisual.
            _containerServices = containerManager.PublicContainerService;
            _containerManager = containerManager;
            _contextMenuService = contextMenuService;
            _metadataManager = metadataServices;
            _metadataManager.MetadataChanged += OnMetadataChanged;
            _adornersModelMapping = new Dictionary<PairKey<DataObject, AdornerProvider>, List<IAdorner>>();
            _instantiatedPolicies = new Dictionary<Type, ItemPolicy>();
            _policyFeatureProviders = new Dictionary<PairKey<DataObject, ItemPolicy>, List<FeatureProvider>>();
            _surrogatePolicies = new Dictionary<DataObject, List<ItemPolicy>>();
            _attached = new Dictionary<DataObject, UIElement>();
            // The mapping is still empty here, so this call changes nothing; later merges come
            // from MetadataChanged.
            MergeAdorners();
        }

        #region Public Methods

        /// <summary>
        /// Only raises the flag; subscriptions and attached features are left as they are.
        /// </summary>
        public void Dispose() { _isDisposed = true; }

        #endregion // Public methods

        #region Internal Methods

        internal void InitializeVisual()
        {
            _modelViewLayer = _containerManager.PrivateContainerService.GetExportedValue<IModelViewLayer>();
            _adornerLayer = _containerManager.PrivateContainerService.GetExportedValue<IAdornerLayer>();
            // Handlers are attached only here, so no model is registered before this method runs.
            _modelViewLayer.ChildAddedToVisualTree += OnChildAddedToVisualTree;
            _modelViewLayer.ChildRemovedFromVisualTree += OnChildRemovedFromVisualTree;
        }

        #endregion // Internal methods

        #region Event handlers

        /// <summary>
        /// Runs whenever metadata changes, including after Dispose.
        /// </summary>
        void OnMetadataChanged(object sender, EventArgs e) { MergeAdorners(); }

        void OnChildRemovedFromVisualTree(object sender, RenderedViewEventArgs e)
        {
            DataObject model = e.DataObject;
            UIElement registered;
            if (_attached.TryGetValue(model, out registered))
            {
                // A removal for an element other than the registered one comes from a view that
                // was already replaced, so the current registration is kept.
                if (!ReferenceEquals(registered, e.UIElement)) { return; }
                _attached.Remove(model);
                CleanupModelItem(model, new HashSet<DataObject>());
            }
        }

        void OnChildAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            if (_isDisposed) { return; }
            DataObject model = e.DataObject;
            UIElement registered;
            if (_attached.TryGetValue(model, out registered))
            {
                if (!ReferenceEquals(registered, e.UIElement))
                {
                    // The model has a new view element, so features bound to the old element are
                    // released before registering again for the new one.
                    CleanupModelItem(model, new HashSet<DataObject>());
                }
                else { return; }
            }
            _attached[model] = e.UIElement;
            // Each call passes a fresh visited set, so the model is always registered here; the
            // set only guards against revisiting a model within one traversal.
            InitModelItem(model, new HashSet<DataObject>());
        }

        #endregion // Event handlers

        #region Adorner providers

        void AddAdorners(AdornerProvider adornerProvider, DataObject model)
        {
            // The view must be a FrameworkElement for the cast; a model without a view gets no
            // adorners and no mapping entry, so a later load can try again.
            var modelView = (FrameworkElement)_modelViewLayer.GetViewFor(model);
            if (modelView == null) { return; }
            var pair = new PairKey<DataObject, AdornerProvider>(model, adornerProvider);
            // Prevents activating the same provider twice for one model when several events load
            // it.
            if (!_adornersModelMapping.ContainsKey(pair))
            {
                adornerProvider.Activate(model, modelView);
                // Snapshot of the provider's adorners at activation; RemoveAdorners removes
                // exactly this list even if the provider's collection changes later.
                _adornersModelMapping.Add(pair, new List<IAdorner>(adornerProvider.Adorners));
                foreach (IAdorner adorner in adornerProvider.Adorners) { _adornerLayer.AddAdorner(adorner); }
            }
        }

        void RemoveAdorners(AdornerProvider provider, DataObject model)
        {
            var pair = new PairKey<DataObject, AdornerProvider>(model, provider);
            List<IAdorner> adorners;
            // Pairs with no entry were never activated, so nothing is removed or deactivated for
            // them.
            if (_adornersModelMapping.TryGetValue(pair, out adorners))
            {
                foreach (IAdorner adorner in adorners) { _adornerLayer.RemoveAdorner(adorner); }
                provider.Deactivate();
                _adornersModelMapping.Remove(pair);
            }
        }

        void MergeAdorners()
        {
            // Only models with at least one active adorner provider are revisited; a model appears
            // once per active provider, so it may be processed more than once.
            List<DataObject> adornables = _adornersModelMapping.Keys.Select(pair => pair.Value1).ToList();
            foreach (DataObject dataObject in adornables)
            {
                IList<AdornerProvider> newProviders = _metadataManager.GetTypeMetadata(dataObject.GetType()).AdornerProviders;
                IEnumerable<AdornerProvider> existingProviders = GetActiveAdornerProviders(dataObject);
                // Providers active for the model but no longer in its metadata. Example: active
                // {A, B} and metadata now {B, C} give the removal list {A}, and C is handled in
                // the loop below.
                var list = existingProviders.Where(provider => !newProviders.Contains(provider)).ToList();
                foreach (var provider in list)
                {
                    var key = new PairKey<DataObject, AdornerProvider>(dataObject, provider);
                    // The key exists because the provider was taken from this model's active
                    // pairs.
                    foreach (var adorner in _adornersModelMapping[key])
                    {
                        _adornerLayer.RemoveAdorner(adorner);
                    }
                    _adornersModelMapping.Remove(key);
                }
                foreach (var provider in newProviders)
                {
                    var key = new PairKey<DataObject, AdornerProvider>(dataObject, provider);
                    if (!_adornersModelMapping.ContainsKey(key))
                    {
                        // New providers join the model's existing policy record and are activated
                        // through AddAdorners once that policy lists the model.
                        Type policyType = ItemPolicy.FromFeatureProviderType(provider.GetType(), _containerServices);
                        ItemPolicy policy;
                        // A new provider is attached only when its policy type is already
                        // instantiated and the model already has a record under it; otherwise it
                        // waits for the model's next registration.
                        if (policyType == null || !_instantiatedPolicies.TryGetValue(policyType, out policy)) { continue; }
                        List<FeatureProvider> applicableProviders;
                        if (!_policyFeatureProviders.TryGetValue(new PairKey<DataObject, ItemPolicy>(dataObject, policy), out applicableProviders)) { continue; }
                        if (!applicableProviders.Contains(provider)) { applicableProviders.Add(provider); }
                        if (policy.PolicyItems != null && policy.PolicyItems.Contains(dataObject)) { AddAdorners(provider, dataObject); }
                    }
                }
            }
        }

        #endregion // Adorner providers

        #region Context Menu providers

        void AddContextMenu(DataObject model, ContextMenuProvider contextMenuProvider)
        {
            _contextMenuService.RegisterContextMenu(model, contextMenuProvider);
        }

        void RemoveContextMenu(DataObject model, ContextMenuProvider contextMenuProvider)
        {
            _contextMenuService.UnregisterContextMenu(model, contextMenuProvider);
        }

        #endregion // Context Menu Providers

        #region Private Methods

        void InitModelItem(DataObject model, HashSet<DataObject> visitedObjs)
        {
            // Add returns false for a model already in the set, so registration runs at most once
            // per model per traversal.
            if (visitedObjs.Add(model)) { RegisterPolicies(model); }
        }

        void CleanupModelItem(DataObject model, HashSet<DataObject> visitedObjects)
        {
            if (visitedObjects.Add(model)) { CleanPolicies(model); }
        }

        #region Policy methods

        void RegisterPolicies(DataObject model)
        {
            // Adorner providers come first, then context menu providers, which sets the order in
            // which they are recorded and loaded.
            IEnumerable<FeatureProvider> featureProviders = GetFeatureProviders(model);
            foreach (FeatureProvider featureProvider in featureProviders)
            {
                Type policyType = ItemPolicy.FromFeatureProviderType(featureProvider.GetType(), _containerServices);
                if (policyType == null) { continue; }
                ItemPolicy policy;
                // The first provider needing a policy type creates and subscribes to it; later
                // providers and models reuse that instance.
                if (!_instantiatedPolicies.TryGetValue(policyType, out policy))
                {
                    policy = (ItemPolicy)_containerServices.GetExportedValue(policyType);
                    policy.Activate(_containerServices);
                    policy.PolicyItemsChanged += OnPolicyItemsChanged;
                    if (policy.IsSurrogate) { policy.SurrogateItemsChanged += OnSurrogateItemsChanged; }
                    _instantiatedPolicies.Add(policyType, policy);
                }
                // A surrogate policy applies the provider to the items it returns for the model
                // instead of to the model itself; a plain policy applies it to the model only.
                IEnumerable<DataObject> items = policy.IsSurrogate ? (IEnumerable<DataObject>)policy.GetSurrogateItems(model) : new[] { model };
                if (policy.IsSurrogate)
                {
                    // The model's surrogate policies are stored without duplicates so
                    // CleanPolicies can collect the surrogate keys.
                    if (!_surrogatePolicies.ContainsKey(model))
                    {
                        _surrogatePolicies.Add(model, new List<ItemPolicy> { policy });
                    }
                    else if (!_surrogatePolicies[model].Contains(policy))
                    {
                        _surrogatePolicies[model].Add(policy);
                    }
                }
                foreach (DataObject dataObj in items)
                {
                    var key = new PairKey<DataObject, ItemPolicy>(dataObj, policy);
                    List<FeatureProvider> applicableProviders;
                    if (!_policyFeatureProviders.TryGetValue(key, out applicableProviders))
                    {
                        applicableProviders = new List<FeatureProvider>();
                        _policyFeatureProviders.Add(key, applicableProviders);
                    }
                    // The record is kept even when the policy does not list the item yet, so a
                    // later PolicyItemsChanged can load it. Example: provider A with plain policy
                    // P on model M gives key (M,P) -> [A], and A loads now only if P.PolicyItems
                    // contains M.
                    if (!applicableProviders.Contains(featureProvider)) { applicableProviders.Add(featureProvider); }
                    IEnumerable<DataObject> policyItems = policy.PolicyItems;
                    if (policyItems != null && policyItems.Contains(dataObj))
                    {
                        LoadProvider(featureProvider, dataObj);
                    }
                }
            }
        }

        void CleanPolicies(DataObject model)
        {
            // Copied to a list because the loop below removes keys from the dictionary.
            var applicableItems = new List<PairKey<DataObject, ItemPolicy>>(
                _policyFeatureProviders.Keys.Where(item => item.Value1 == model));
            // GetSurrogateItems also drops the model's _surrogatePolicies entry.
            applicableItems.AddRange(GetSurrogateItems(model));
            foreach (PairKey<DataObject, ItemPolicy> item in applicableItems)
            {
                foreach (FeatureProvider provider in _policyFeatureProviders[item])
                {
                    UnloadProvider(provider, item.Value1);
                }
                _policyFeatureProviders.Remove(item);
                ItemPolicy policy = item.Value2;
                // A policy is released only when its last recorded key is gone; other items still
                // using it keep it active.
                if (!_policyFeatureProviders.Keys.Any(pair => pair.Value2 == policy))
                {
                    // Removing the entry means the next registration needing this policy type asks
                    // the container for it again.
                    _instantiatedPolicies.Remove(policy.GetType());
                    policy.PolicyItemsChanged -= OnPolicyItemsChanged;
                    if (policy.IsSurrogate) { policy.SurrogateItemsChanged -= OnSurrogateItemsChanged; }
                    policy.Deactivate();
                }
            }
        }

        IEnumerable<PairKey<DataObject, ItemPolicy>> GetSurrogateItems(DataObject model)
        {
            var returnValue = new List<PairKey<DataObject, ItemPolicy>>();
            if (_surrogatePolicies.ContainsKey(model))
            {
                List<ItemPolicy> surrogatePolicies = _surrogatePolicies[model];
                foreach (ItemPolicy policy in surrogatePolicies)
                {
                    // Surrogate items are requested from the policy at cleanup time, so only keys
                    // for items it reports now are collected.
                    IEnumerable<DataObject> items = policy.GetSurrogateItems(model);
                    // AddRange enumerates the filter at once, so each pass uses its own items.
                    returnValue.AddRange(_policyFeatureProviders.Keys.Where(item => item.Value2 == policy && items.Contains(item.Value1)));
                }
                _surrogatePolicies.Remove(model);
            }
            return returnValue;
        }

        void ProcessPolicy(ItemPolicy policy, IEnumerable<DataObject> addedItems, IEnumerable<DataObject> removedItems)
        {
            if (addedItems == null && removedItems == null) { return; }
            // Removals run before additions, so an item reported in both ends loaded; items
            // without a recorded key are ignored, and keys are neither added nor removed here.
            if (removedItems != null)
            {
                foreach (DataObject removedItem in removedItems)
                {
                    var key = new PairKey<DataObject, ItemPolicy>(removedItem, policy);
                    if (_policyFeatureProviders.ContainsKey(key))
                    {
                        List<FeatureProvider> providers = _policyFeatureProviders[key];
                        foreach (FeatureProvider provider in providers) { UnloadProvider(provider, removedItem); }
                    }
                }
            }
            // After Dispose, newly listed items get no features, though removed items above are
            // still unloaded.
            if (!_isDisposed && addedItems != null)
            {
                foreach (DataObject addedItem in addedItems)
                {
                    var key = new PairKey<DataObject, ItemPolicy>(addedItem, policy);
                    if (_policyFeatureProviders.ContainsKey(key))
                    {
                        List<FeatureProvider> providers = _policyFeatureProviders[key];
                        foreach (FeatureProvider provider in providers) { LoadProvider(provider, addedItem); }
                    }
                }
            }
        }

        void OnPolicyItemsChanged(object sender, PolicyItemsChangedEventArgs e) { ProcessPolicy(e.Policy, e.ItemsAdded, e.ItemsRemoved); }

        void OnSurrogateItemsChanged(object sender, SurrogateItemsChangedEventArgs e)
        {
            // The sender is cast to ItemPolicy, so the policy itself must raise this event; both
            // item collections are read without null checks.
            if (e.AddedItems.Count > 0)
            {
                var policy = (ItemPolicy)sender;
                IEnumerable<FeatureProvider> featureProviders = GetFeatureProviders(e.Model);
                // Only the model's providers whose policy type is exactly this policy's type are
                // attached to the new surrogate items.
                IEnumerable<FeatureProvider> providersWithPolicy = GetProvidersWithPolicy(policy.GetType(), featureProviders);
                foreach (var provider in providersWithPolicy)
                {
                    foreach (var item in e.AddedItems)
                    {
                        var keyValuePair = new PairKey<DataObject, ItemPolicy>(item, policy);
                        if (!_policyFeatureProviders.ContainsKey(keyValuePair))
                        {
                            _policyFeatureProviders[keyValuePair] = new List<FeatureProvider>();
                        }
                        if (!_policyFeatureProviders[keyValuePair].Contains(provider))
                        {
                            _policyFeatureProviders[keyValuePair].Add(provider);
                        }
                        if (policy.PolicyItems != null && policy.PolicyItems.Contains(item))
                        {
                            // Loads every provider recorded for the item under this policy, not
                            // just this one; AddAdorners skips pairs that are already active.
                            ProcessPolicy(policy, new[] { item }, new DataObject[] { });
                        }
                    }
                }
            }
            if (e.RemovedItems.Count > 0)
            {
                var policy = (ItemPolicy)sender;
                foreach (DataObject item in e.RemovedItems)
                {
                    // Only the removed item's key under this policy is unloaded; its other keys,
                    // including those it holds as a model in the view, stay in place.
                    ProcessPolicy(policy, null, new[] { item });
                    _policyFeatureProviders.Remove(new PairKey<DataObject, ItemPolicy>(item, policy));
                }
            }
        }

        IEnumerable<FeatureProvider> GetProvidersWithPolicy(Type policyType, IEnumerable<FeatureProvider> featureProviders)
        {
            IList<FeatureProvider> nestedProviders = new List<FeatureProvider>();
            foreach (FeatureProvider featureProvider in featureProviders)
            {
                Type policy = ItemPolicy.FromFeatureProviderType(featureProvider.GetType(), _containerServices);
                // Compares Type objects by identity. Example: providers A (policy P), B (policy Q)
                // and C (null policy) with policyType P return [A].
                if (policy == policyType) { nestedProviders.Add(featureProvider); }
            }
            return nestedProviders;
        }

        #endregion // Policy methods

        void LoadProvider(FeatureProvider afectedProvider, DataObject model)
        {
            // A provider can be of both kinds and then gets both; a provider of neither kind is
            // ignored.
            var adornerProvider = afectedProvider as AdornerProvider;
            if (adornerProvider != null) { AddAdorners(adornerProvider, model); }
            var contextMenuProvider = afectedProvider as ContextMenuProvider;
            if (contextMenuProvider != null) { AddContextMenu(model, contextMenuProvider); }
        }

        void UnloadProvider(FeatureProvider afectedProvider, DataObject model)
        {
            var adornerProvider = afectedProvider as AdornerProvider;
            if (adornerProvider != null) { RemoveAdorners(adornerProvider, model); }
            var contextMenuProvider = afectedProvider as ContextMenuProvider;
            if (contextMenuProvider != null) { RemoveContextMenu(model, contextMenuProvider); }
        }

        #region Service methods

        IEnumerable<AdornerProvider> GetActiveAdornerProviders(DataObject model)
        {
            // The keys are copied and the result materialized, so callers can change
            // _adornersModelMapping while walking it.
            var pairs = new List<PairKey<DataObject, AdornerProvider>>(_adornersModelMapping.Keys.AsEnumerable());
            return pairs.Where(keyValuePair => keyValuePair.Value1 == model).Select(keyValuePair => keyValuePair.Value2).ToList();
        }

        IEnumerable<FeatureProvider> GetFeatureProviders(DataObject model)
        {
            var returnValue = new List<FeatureProvider>();
            TypeMetadataInstance metadata = _metadataManager.GetTypeMetadata(model.GetType());
            returnValue.AddRange(metadata.AdornerProviders.Cast<FeatureProvider>().ToList());
            returnValue.AddRange(metadata.ContextMenuProviders.Cast<FeatureProvider>().ToList());
            return returnValue;
        }

        #endregion // Service methods

        #endregion // Private methods

        #region PairKey Class

        /// <summary>
        /// Dictionary key for the maps above. Both parts are compared by reference, and both must
        /// be non-null because GetHashCode calls them.
        /// </summary>
        struct PairKey<V1, V2> where V1 : class where V2 : class
        {
            readonly V1 _v1;
            readonly V2 _v2;

            public PairKey(V1 v1, V2 v2)
            {
                _v1 = v1;
                _v2 = v2;
            }

            public V1 Value1 { get { return _v1; } }

            public V2 Value2 { get { return _v2; } }

            public static bool operator ==(PairKey<V1, V2> value1, PairKey<V1, V2> value2)
            {
                // With class constraints, == on the type parameters compares references, so two
                // pairs are equal only when they hold the same two instances.
                return value1._v1 == value2._v1 && value1._v2 == value2._v2;
            }

            public static bool operator !=(PairKey<V1, V2> value1, PairKey<V1, V2> value2) { return !(value1 == value2); }

            /// <summary>
            /// Equals defers to ==, so it also compares references; an object of any other type
            /// gives false.
            /// </summary>
            public override bool Equals(object obj) { return obj is PairKey<V1, V2> && (PairKey<V1, V2>)obj == this; }

            public override int GetHashCode()
            {
                // Example: hashes 2 and 5 give 2*397=794, then 794 XOR 5 = 799; the multiply wraps
                // on overflow in an unchecked context.
                int hashCode = _v1.GetHashCode() * 397;
                return hashCode ^ _v2.GetHashCode();
            }
        }

        #endregion // PairKey Class
    }
}
