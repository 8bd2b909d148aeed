using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Designers.Layers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using System.Windows;
using Infragistics.Prototypes.Documents.Services;
using System.ComponentModel;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Keeps a list of open content roots and their layer views that runs parallel to them. It
    /// tracks which content and layer are active as layers and contents are added or removed.
    /// </summary>
    public class ModelLayerManager
    {
        #region Events
        /// <summary>
        /// Raised every time the active layer changes.
        /// </summary>
        public event EventHandler ActiveLayerChanged;
		/// <summary>
		/// Raised when a layer is added.
		/// </summary>
		public event EventHandler<EventArgsFor<Layer>> LayerAdded;
		/// <summary>
		/// Raised when a layer is removed.
		/// </summary>
		public event EventHandler<EventArgsFor<Layer>> LayerRemoved;
        #endregion

        #region Fields
        private readonly DesignerServices _services;
        /// <summary>
        /// This list is indexed the same way as _rootContents. _layersViews[c][l] is the view of
        /// _rootContents[c].Layers[l].
        /// </summary>
        private readonly List<List<UIElement>> _layersViews;

        private readonly List<Content> _rootContents;
        private int _activeContentPosition;
        private int _activeLayerPosition;
        #endregion

        #region Constructor
        public ModelLayerManager(DesignerServices services)
		{
            _services = services;
		    _rootContents = new List<Content>();
            _layersViews = new List<List<UIElement>>();
            _services.ModelViewServices.RootModelAddedToVisualTree += ModelAddedToVisualTree;
            _services.ModelViewServices.RootModelRemovedFromVisualTree += ModelRemovedToVisualTree;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the service's active layer.
        /// </summary>
        public Panel ActiveLayer
        {
            get
            {
                // When no content is loaded, the position is reset to 0 and the count is 0, so
                // null is returned instead of throwing an exception.
                if (_activeContentPosition >= _rootContents.Count)
                {
                    return null;
                }
                return _rootContents[_activeContentPosition].Layers[_activeLayerPosition];
            }
        }
		/// <summary>
		/// Gets the view of the service's active layer.
		/// </summary>
		public UIElement ActiveLayerView
		{
			get
			{
				if (_activeContentPosition >= _rootContents.Count)
				{
					return null;
				}
				return _layersViews[_activeContentPosition][_activeLayerPosition];
			}
		}

        /// <summary>
        /// Gets the service's active content root.
        /// </summary>
        public Content ActiveContent
        {
            get
            {
                if (_activeContentPosition >= _rootContents.Count)
                {
                    return null;
                }
                return _rootContents[_activeContentPosition];
            }
        }

        /// <summary>
        /// Gets the annotations layer.
        /// </summary>
        public Panel AnnotationsLayer
        {
            // This assumes at least one content root is loaded, because it reads _rootContents[0]
            // without checking the count.
            get { return _rootContents[0].Layers.FirstOrDefault(x => x is AnnotationsLayer); }
        }

        /// <summary>
        /// Gets a list of the opened content roots.
        /// </summary>
        public IList<Content> RootContents
        {
            get { return _rootContents; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Makes the specified content into the Active content.
        /// </summary>
        /// <param name="contentPosition">The position of the content on the RootContents list.</param>
        public void ActivateBottomLayer(int contentPosition)
        {
            DataContract.Requires(contentPosition >= 0 && contentPosition < RootContents.Count, "contentPosition >= 0 && contentPosition < RootContents.Count");

            SetActiveElements(contentPosition, 0, false);
        }
        /// <summary>
        /// Makes the specified content into the Active content.
        /// </summary>
        /// <param name="contentPosition">The position of the content on the RootContents list.</param>
        /// <param name="layerPosition">The position of the layer to launch on the new content.</param>
        public void ActivateContent(int contentPosition, int layerPosition)
        {
            SetActiveElements(contentPosition, layerPosition, false);
        }

        /// <summary>
        /// Activates a layer of the currently active content.
        /// </summary>
        /// <param name="layerPosition">The position of the layer to activate.</param>
        public void ActivateLayerOfActiveContent(int layerPosition)
        {
            SetActiveElements(_activeContentPosition, layerPosition, false);
        }

		/// <summary>
		/// Activates the layer which contains the model.
		/// </summary>
		/// <param name="model">The model in the layer to activate.</param>
		public void ActivateLayerContaining(DataObject model)
		{
			for (Control control = (Control)model; control != null; control = control.ParentControl)
			{
				if (control is Layer)
				{
					Layer layer = (Layer)control;
					// The first Layer found while walking up the parent chain decides which
					// content and layer position become active.
					ActivateContent(_rootContents.IndexOf(layer.Content), layer.Content.Layers.IndexOf(layer));
					return;
				}
			}
			throw new ArgumentException("Model not contained in any layer.");
		}

        /// <summary>
        /// Returns the topmost model at the specified position from the active content.
        /// </summary>
        /// <param name="position">The position to look for.</param>
        /// <param name="acceptCondition">The condition to accept the models.</param>
        /// <returns>The topmost model at the specified position from the active content.</returns>
        public DataObject GetTopmostModelOnAnyLayerOfActiveContentAt(Point position, Func<DataObject, bool> acceptCondition)
        {
            // Layer views normally stay hidden from hit testing. They are enabled only for this
            // one query and then disabled again, so the result can come from any layer of the
            // active content.
            _layersViews[_activeContentPosition].ForEach(v => v.IsHitTestVisible = true);
            DataObject result = _services.ModelViewServices.GetTopmostModelAt(position, acceptCondition);
            _layersViews[_activeContentPosition].ForEach(v => v.IsHitTestVisible = false);
            return result;
        }

        /// <summary>
        /// Fade the layers of the content, except the active layer.
        /// </summary>
        public void FadeOutInactiveLayers()
        {
            LayerMap(l =>
            {
                UIElement layerView = _services.ToVisual(l);
                if (layerView != null)
                {
                    // The active layer stays fully opaque, and every other layer in every open
                    // content is dimmed to 30%.
                    layerView.Opacity = l == ActiveLayer ? 1.0 : 0.3;
                }
            });
        }

        /// <summary>
        /// Undos the fade out of the layers.
        /// </summary>
        public void FadeInEveryLayer()
        {
            LayerMap(l =>
            {
                UIElement layerView = _services.ToVisual(l);
                if (layerView != null)
                {
                    layerView.Opacity = 1.0;
                }
            });
        }

        private void LayerMap(Action<Layer> action)
        {
            for (int i = 0; i < _rootContents.Count; i++)
            {
                for (int j = 0; j < _rootContents[i].Layers.Count; j++)
                {
                    action(_rootContents[i].Layers[j]);
                }
            }
        }

        private void SetActiveElements(int contentPosition, int layerPosition, bool forced)
        {
            DataContract.Requires(contentPosition >= 0 && contentPosition < _rootContents.Count, "contentPosition >= 0 && contentPosition < _rootContents.Count");
            DataContract.Requires(layerPosition >= 0 && layerPosition < _rootContents[contentPosition].Layers.Count, "layerPosition >= 0 && layerPosition < _rootContents[contentPosition].Layers.Count");

            // Re-selecting the current position is skipped, so ActiveLayerChanged fires only on a
            // real change unless the call is forced.
            if (!forced && contentPosition == _activeContentPosition && layerPosition == _activeLayerPosition)
            {
                return;
            }

            _activeLayerPosition = layerPosition;
            _activeContentPosition = contentPosition;

            // Hit testing is limited to the view of the active content.
            _services.ModelViewServices.SetHitTestableElementRoot(_services.ModelViewServices.GetViewFor(_rootContents[_activeContentPosition]));

            if (ActiveLayerChanged != null)
            {
                ActiveLayerChanged(this, EventArgs.Empty);
            }
        }

        private void OnLayersCollectionChanged(object sender, DataCollectionChangedEventArgs args)
        {
            var layers = (DataCollection<Layer>)sender;
            var content = (Content)layers.OwnerObject;
            // Change active selection is the owner is active.
            var position = _rootContents.IndexOf(content);
            var isActive = _activeContentPosition == position;
			// Adding.
			for (int i = 0; i < ((object[])args.NewItems).Length; i++)
			{
				var newItem = (Layer)((object[])args.NewItems)[i];
				var newIndex = args.NewStartingIndex + i;

				var layerView = _services.ModelViewServices.GetViewFor(newItem);
				// The parallel view list gets its entry at the same index, which keeps it aligned
				// with content.Layers.
				_layersViews[position].Insert(newIndex, layerView);

				// An insert at or before the active layer moves that layer up by one. For example,
				// with layer 2 active, an insert at index 1 means layer 3 becomes active.
				if (isActive && newIndex <= _activeLayerPosition)
				{
					ActivateLayerOfActiveContent(_activeLayerPosition + 1);
				}

				if (LayerAdded != null)
				{
					LayerAdded(this, new EventArgsFor<Layer>(newItem));
				}
			}

			// Removing.
			for (int i = 0; i < ((object[])args.OldItems).Length; i++)
			{
				var oldItem = (Layer)((object[])args.OldItems)[i];
				var oldIndex = args.OldStartingIndex;

				// Layers has already shrunk at this point. If the active layer itself is removed,
				// the modulo keeps the index in range. For example, removing active layer 2 out of
				// 3 leaves Count 2, and 2 % 2 = 0 wraps to the first layer.
				if (isActive && content.Layers.Count > 0)
				{
					if (oldIndex == _activeLayerPosition)
					{
						SetActiveElements(_activeContentPosition, _activeLayerPosition % content.Layers.Count, true);
					}
					else if (oldIndex < _activeLayerPosition)
					{
						// Removing a layer below the active one moves the active index down so it
						// stays on the same layer.
						ActivateLayerOfActiveContent(_activeLayerPosition - 1);
					}
				}

				// The view is removed after the reactivation, but it is still removed at oldIndex,
				// so the view list matches Layers again.
				_layersViews[position].RemoveAt(oldIndex);

				if (LayerRemoved != null)
				{
					LayerRemoved(this, new EventArgsFor<Layer>(oldItem));
				}
			}
		}

        private void LoadContentRoot(Content content)
        {
            _rootContents.Add(content);
            var layersViews = new List<UIElement>();
            _layersViews.Add(layersViews);
            for (int i = 0; i < content.Layers.Count; i++)
            {
                UIElement layerView = _services.ModelViewServices.GetViewFor(content.Layers[i]);
                layersViews.Add(layerView);
            }
            content.Layers.CollectionChanged += OnLayersCollectionChanged;
            // The first content that loads becomes active. It is forced because the default
            // positions 0,0 already match, and the no-change check would otherwise skip the call.
            if (_rootContents.Count == 1)
            {
                SetActiveElements(0, 0, true);
            }
        }

        private void UnloadContentRoot(Content content)
        {
            int contentPosition = _rootContents.IndexOf(content);
            _rootContents.RemoveAt(contentPosition);
            _layersViews.RemoveAt(contentPosition);
            content.Layers.CollectionChanged -= OnLayersCollectionChanged;

            if (_rootContents.Count == 0)
            {
                // With nothing loaded, the position goes back to 0 so the properties return null.
                // _activeLayerPosition keeps its old value.
                _activeContentPosition = 0;
            }
            else if (contentPosition == _activeContentPosition)
            {
                // When the active content is closed, the next content takes its position, or the
                // first one if it was last, and its bottom layer becomes active.
                SetActiveElements(_activeContentPosition % _rootContents.Count, 0, true);
            }
            else if (contentPosition < _activeContentPosition)
            {
                // When a content before the active one is closed, the active index moves down by
                // one so the same content and layer stay active.
                SetActiveElements(_activeContentPosition - 1, _activeLayerPosition, true);
            }
        }

        private void ModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            var content = e.DataObject as Content;
            if (content != null)
            {
                LoadContentRoot(content);
            }
        }

        private void ModelRemovedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            var content = e.DataObject as Content;
            if (content != null)
            {
                UnloadContentRoot(content);
            }
        }

        #endregion
    }
}
