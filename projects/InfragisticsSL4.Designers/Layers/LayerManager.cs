/*
 * Owns the designer's layers. It takes the structure built by an IVisualStructureBuilder,
 * validates it, gives every internal layer an external ILayer form, and relays viewport changes to
 * the layers that need them. InitializeVisual must run before the ILayerManager members in the
 * other part of this class are usable, because it fills the lists and external references they
 * read. Afterwards, ViewportManager's InternalViewportChanged drives OnViewportChangedInternal.
 * While it notifies layers, the _isUpdatingViewport flag makes element transformations refresh
 * layer layout first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media;
using System.Linq;
using System.Globalization;
using Infragistics.Designers.Services;
using Infragistics.Designers.Input;

namespace Infragistics.Designers.Layers
{
    [Export(typeof(LayerManager)), Export(typeof(ILayerManager))]
    [PartMetadata("Accessibility", "Private")]
    internal partial class LayerManager : IDisposable
	{
        #region Private members

        private readonly IContainerManager _containerManager;

        private FrameworkElement _designerRootVisual;

        private IModelViewLayer _modelViewLayer;
        /// <summary>
        /// External forms of the model view, adorner and default input layers, resolved by
        /// identifier during InitializeVisual and used by the matrix conversions.
        /// </summary>
        private ILayer _modelViewExternalLayer;

        private IAdornerLayer _adornerLayer;
        private ILayer _adornerExternalLayer;

        private List<IInputCaptureLayer> _inputLayers;
        private IInputCaptureLayer _defaultInputLayer;

        /// <summary>
        /// _layers and _inputLayers are copies of the builder's collections. _externalLayers holds
        /// one external form per entry of _layers, in the same order.
        /// </summary>
        private List<IInternalLayer> _layers;
        private ILayer _inputExternalLayer;

        private List<ILayer> _externalLayers;

        /// <summary>
        /// Layers called on each viewport change, in the order BuildLayerExternalCollection added
        /// them.
        /// </summary>
        private List<INotifyViewportUpdated> _layersToNotify;

        /// <summary>
        /// Set at the end of InitializeVisual; until then the element transformations throw
        /// VisualNotInitializedException.
        /// </summary>
        private bool _isVisualAvailable;

        /// <summary>
        /// True only while OnViewportChangedInternal is notifying layers.
        /// </summary>
        private bool _isUpdatingViewport;
        #endregion //Private members

        #region Construction

        [ImportingConstructor]
        internal LayerManager(IContainerManager containerManager)
        {
            _containerManager = containerManager;
        }
        #endregion //Construction

        #region Methods

        public void Dispose()
        {
            // Only the model view layer is disposed here; other layers are left alone by this
            // method.
            if (this._modelViewLayer != null)
                this._modelViewLayer.Dispose();
        }

        #region InitializeVisual

        internal void InitializeVisual(IVisualStructureBuilder builder, ViewportManager viewportManager)
        {
            // The builder must build first, since every property read below comes from it.
            builder.BuildLayersStructure(this._containerManager);

            // Copies are taken so that later changes to the builder's collections don't reach the
            // manager.
            var allLayers = new List<IInternalLayer>(builder.AllLayers);
            var inputLayers = new List<IInputCaptureLayer>(builder.InputLayers);

            this._modelViewLayer = builder.ModelViewLayer;
            if (this._modelViewLayer == null)
                throw new LayerConfigurationException(CoreR.EX_ModelViewLayerIsNull);

            this._adornerLayer = builder.AdornerLayer;
            if (this._adornerLayer == null)
                throw new LayerConfigurationException(CoreR.EX_AdornerLayerIsNull);

            // The model view, adorner and every input layer must also be in AllLayers, because
            // only layers in that list get initialized and given external forms below.
            if (!allLayers.Contains(this._modelViewLayer) ||
                !allLayers.Contains(this._adornerLayer) ||
                inputLayers.Any(l => !allLayers.Contains(l)))
                throw new LayerConfigurationException(CoreR.EX_MissingLayersInAllLayerCollection);

            this._defaultInputLayer = builder.DefaultInputLayer;
            if (this._defaultInputLayer == null)
                throw new LayerConfigurationException(CoreR.EX_DefaultInputLayerIsNull);

            if (!inputLayers.Contains(this._defaultInputLayer))
                throw new LayerConfigurationException(CoreR.EX_DefaultInputLayerMissingInInputCollection);

            this._inputLayers = inputLayers;
            this._layers = allLayers;

            this._designerRootVisual = builder.DesignerRootVisual;
            if (this._designerRootVisual == null)
                throw new LayerConfigurationException(CoreR.EX_DesignerRootVisualIsNull);

            // Every layer in AllLayers, including those checked above, is initialized with the
            // private container service, in list order.
            foreach (var layer in this._layers)
                layer.Initialize(this._containerManager.PrivateContainerService);

            this._externalLayers = new List<ILayer>();
            this._layersToNotify = new List<INotifyViewportUpdated>();
            BuildLayerExternalCollection(allLayers, this._externalLayers, this._layersToNotify);

            // These lookups search _externalLayers, so they must follow
            // BuildLayerExternalCollection. Each finds the form that shares the internal layer's
            // identifier.
            this._modelViewExternalLayer = this.GetExternalLayer(this._modelViewLayer);
            this._adornerExternalLayer = this.GetExternalLayer(this._adornerLayer);
            this._inputExternalLayer = this.GetExternalLayer(this._defaultInputLayer);

            // The handler reads _layersToNotify, so subscribing only after that list exists keeps
            // a viewport change from hitting a null list.
            viewportManager.InternalViewportChanged += this.OnViewportChangedInternal;

            // Set only after everything above succeeds, so a failed initialization leaves element
            // transformations unavailable.
            this._isVisualAvailable = true;

            if (this.LayersInitialized != null)
                this.LayersInitialized(this, null);
        }
        #endregion //InitializeVisual

        #region BuildLayerExternalCollection

        /// <summary>
        /// Picks one external form per layer. A layer that implements ILayer is used as it is.
        /// Otherwise RequireNeutralAlignAttribute, found on the type or a base type, gives a
        /// NeutralAlignedLayer and wins if both attributes are present. Otherwise
        /// RequireRenderTransformAlignAttribute gives an AutomaticAlignedLayer, which also needs
        /// IRenderTransformAlign. A layer that fits none of these stops the build with
        /// LayerConfigurationException.
        /// </summary>
        private static void BuildLayerExternalCollection(IEnumerable<IInternalLayer> layers, IList<ILayer> externalLayers, IList<INotifyViewportUpdated> layersToNotify)
        {
            foreach (var layer in layers)
            {
                var externalLayer = layer as ILayer;
                if (externalLayer == null)
                {
                    var layerType = layer.GetType();
                    var attributes = layerType.GetCustomAttributes(typeof(RequireNeutralAlignAttribute), true);
                    if (attributes != null && attributes.Length > 0)
                    {
                        externalLayer = new NeutralAlignedLayer(layer);
                    }
                    else
                    {
                        attributes = layerType.GetCustomAttributes(typeof(RequireRenderTransformAlignAttribute), true);
                        if (attributes != null && attributes.Length > 0)
                        {
                            // The last attribute returned supplies the alignment.
                            var alignAttribute = (RequireRenderTransformAlignAttribute)attributes[attributes.Length - 1];
                            var alignDefinition = layer as IRenderTransformAlign;
                            if (alignDefinition == null)
                                throw new LayerConfigurationException(string.Format(CultureInfo.CurrentCulture, CoreR.EX_IRenderTransformAlignNotImplemented, layer.Identifier));

                            externalLayer = new AutomaticAlignedLayer(alignAttribute.Alignment, alignDefinition, layer);
                        }
                    }
                }

                if (externalLayer == null)
                    throw new LayerConfigurationException(string.Format(CultureInfo.CurrentCulture, CoreR.EX_CannotGetExternalLayerDefinition, layer.Identifier));

                externalLayers.Add(externalLayer);

                // The external form is notified first. For an AutomaticAlignedLayer, this means
                // its transform and matrices are updated before the wrapped layer hears of the
                // same change.
                var notifyLayer = externalLayer as INotifyViewportUpdated;
                if (notifyLayer != null)
                    layersToNotify.Add(notifyLayer);

                // A layer that is its own external form is added only once.
                if (!object.ReferenceEquals(externalLayer, layer))
                {
                    notifyLayer = layer as INotifyViewportUpdated;
                    if (notifyLayer != null)
                        layersToNotify.Add(notifyLayer);
                }
            }
        }
        #endregion //BuildLayerExternalCollection

        #region GetGeneralTransformation

        private GeneralTransform GetGeneralTransformation(IInternalLayer from, UIElement to)
        {
            if (to == null)
                throw new ArgumentNullException("to");

            if (from == null)
                throw new ArgumentNullException("from");

            if (!this._isVisualAvailable)
                throw new VisualNotInitializedException(CoreR.EX_DesignerVisualNotInitialized);

            // During a viewport notification, the layer's layout is updated before the transform
            // is read, so a layer queried from inside ViewportUpdated is brought up to date first.
            if (this._isUpdatingViewport)
                from.UpdateVisualLayout();

            return from.GetTransformTo(to);
        }

        private GeneralTransform GetGeneralTransformation(UIElement from, IInternalLayer to)
        {
            if (to == null)
                throw new ArgumentNullException("to");

            if (from == null)
                throw new ArgumentNullException("from");

            if (!this._isVisualAvailable)
                throw new VisualNotInitializedException(CoreR.EX_DesignerVisualNotInitialized);

            if (this._isUpdatingViewport)
                to.UpdateVisualLayout();

            return to.GetTransformFrom(from);
        }
        #endregion //GetGeneralTransformation

        #region OnViewportChangedInternal

        /// <summary>
        /// The finally block clears the flag even if a layer throws, so later transformations stop
        /// forcing layout updates.
        /// </summary>
        private void OnViewportChangedInternal(object sender, ViewportChangedEventArgs args)
        {
            this._isUpdatingViewport = true;
            try
            {
                for (int i = 0; i < this._layersToNotify.Count; i++)
                    this._layersToNotify[i].ViewportUpdated(args.NewCenter, args.NewZoom, args.ViewportRealSize);
            }
            finally
            {
                this._isUpdatingViewport = false;
            }
        }
        #endregion //OnViewportChangedInternal

        #endregion //Methods
    }
}
