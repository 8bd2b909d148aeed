/*
 * Exports ILayerServices as a thin front over the shared LayerManager. Every member except
 * GetAdornersAt passes straight through, so the same initialization rules apply and calls made
 * before InitializeVisual fail as they do there. GetAdornersAt hit-tests the adorner layer's root
 * canvas and maps the hit elements back to adorners.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Infragistics.Designers.Features;
using Infragistics.Designers.Layers;
using System.Collections.Generic;
using System.Windows.Media;

namespace Infragistics.Designers.Services
{
	[Export(typeof(ILayerServices)), PartMetadata("Accessibility", "PrivateAsPublicPart")]
    internal class LayerService : ILayerServices
	{
        private readonly LayerManager _layerManager;

		[ImportingConstructor]
        internal LayerService(LayerManager layerManager)
		{
			this._layerManager = layerManager;
		}

		public IEnumerable<ILayer> Layers
		{
			get
			{
				// Before initialization, the manager's list is null and this throws
				// ArgumentNullException.
				return this._layerManager.Layers;
			}
		}

		public ILayer GetLayer(LayerIdentifier id)
		{
			return this._layerManager.GetLayer(id);
		}

		public System.Windows.Media.Matrix GetTransformation(ILayer fromLayer, ILayer toLayer)
		{
			return this._layerManager.GetTransformation(fromLayer, toLayer);
		}

		public System.Windows.Media.Matrix GetTransformation(LayerIdentifier fromLayerId, LayerIdentifier toLayerId)
		{
			return this._layerManager.GetTransformation(fromLayerId, toLayerId);
		}

		public GeneralTransform GetGeneralTransformation(ILayer fromLayer, UIElement toElement)
		{
            return this._layerManager.GetGeneralTransformation( fromLayer, toElement );
		}

		public GeneralTransform GetGeneralTransformation(UIElement fromElement, ILayer toLayer)
		{
            return this._layerManager.GetGeneralTransformation( fromElement, toLayer );
		}


		public Matrix InputToModelViewCanvasTransformation
		{
			get
			{
				return this._layerManager.InputToModelViewCanvasTransformation;
			}
		}

		public Matrix InputToAdornerLayerTransformation
		{
			get
			{
				return this._layerManager.InputToAdornerLayerTransformation;
			}
		}

		public Matrix ModelViewToAdornerLayerTransformation
		{
			get
			{
				return this._layerManager.ModelViewToAdornerLayerTransformation;
			}
		}

		public Matrix AdornerLayerToModelViewTransformation
		{
			get
			{
				return this._layerManager.AdornerLayerToModelViewTransformation;
			}
		}

		public GeneralTransform ModelViewToElementTransformation(UIElement targetElement)
		{
			return this._layerManager.ModelViewToElementTransformation(targetElement);
		}

		public GeneralTransform ElementToModelViewTransformation(UIElement targetElement)
		{
			return this._layerManager.ElementToModelViewTransformation(targetElement);
		}

		public GeneralTransform ElementToInputTransformation(UIElement sourceElement)
		{
			return this._layerManager.ElementToInputTransformation(sourceElement);
		}

		public GeneralTransform ElementToAdornerTransformation(UIElement targetElement)
		{
			return this._layerManager.ElementToAdornerTransformation( targetElement );
		}

		/// <summary>
		/// Returns each adorner whose Visual was hit, once, in hit order; a point that hits nothing
		/// gives an empty list.
		/// </summary>
		public IEnumerable<IAdorner> GetAdornersAt(Point hostPosition)
		{
			// The hit elements come topmost first and include the ancestors of each hit, so an
			// adorner is found through the element that is its visual.
			var layer = this._layerManager.AdornerLayer;
			// A copy is taken so that List.Find can be used; adorners added during the loop aren't
			// seen.
			var adorners = new List<IAdorner>(layer.Adorners);
			var result = new List<IAdorner>();
			foreach (var element in VisualTreeHelper.FindElementsInHostCoordinates(hostPosition, layer.RootCanvas))
			{
				// Visual is compared by reference, and only the first adorner with that visual is
				// taken.
				var adorner = adorners.Find(a => a.Visual == element);
				// Keeps an adorner from being listed twice if its visual shows up more than once
				// in the hit results.
				if (adorner != null && !result.Contains(adorner))
					result.Add(adorner);
			}
			return result;
		}
	}
}
