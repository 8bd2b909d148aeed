/*
 * Implements the ILayerManager surface of the layer manager: read-only views of the layer lists,
 * lookups between internal layers and their external forms, and coordinate conversions. All of it
 * reads fields that InitializeVisual fills, so it is meant for use after that call, which
 * LayersInitialized announces. Matrix conversions work only on each layer's neutral matrices.
 * GeneralTransform conversions go to the visual tree through the internal layer and the private
 * overloads in the other part of this class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Designers.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq;
using Infragistics.Designers.Input;

namespace Infragistics.Designers.Layers
{
    internal partial class LayerManager : ILayerManager
	{
        #region Properties

        #region DesignerRootVisual

        public FrameworkElement DesignerRootVisual
        {
            get
            {
                return this._designerRootVisual;
            }
        }
        #endregion //DesignerRootVisual

        #region ModelViewLayer

        public IModelViewLayer ModelViewLayer
        {
            get
            {
                return this._modelViewLayer;
            }
        }

        #endregion //ModelViewLayer

        #region AdornerLayer

        public IAdornerLayer AdornerLayer
        {
            get
            {
                return this._adornerLayer;
            }
        }
        #endregion //AdornerLayer

        #region InputLayers

        public IEnumerable<IInputCaptureLayer> InputLayers
        {
            get
            {
                // Each read wraps the live list so the caller can't change it. The same holds for
                // AllLayers and Layers. Before InitializeVisual the list is null, and the
                // ReadOnlyCollection constructor throws ArgumentNullException.
                return new ReadOnlyCollection<IInputCaptureLayer>(this._inputLayers);
            }
        }
        #endregion //InputLayers

        #region AllLayers

        public IEnumerable<IInternalLayer> AllLayers
		{
			get
			{
                return new ReadOnlyCollection<IInternalLayer>(this._layers);
			}
		}
		#endregion //AllLayers

		#region GetInternalLayer

		public IInternalLayer GetInternalLayer(ILayer layer)
		{
			// Internal and external forms share the same LayerIdentifier object, so matching by
			// reference pairs a wrapper with the layer it wraps. FirstOrDefault gives null when
			// nothing matches.
			return this._layers.FirstOrDefault(l => l.Identifier == layer.Identifier);
		}

		#endregion //GetInternalLayer

		#region GetExternalLayer

		public ILayer GetExternalLayer(IInternalLayer layer)
		{
			return this._externalLayers.FirstOrDefault(l => l.Identifier == layer.Identifier);
		}
		#endregion //GetExternalLayer

		#region DefaultInputLayer

		public IInputCaptureLayer DefaultInputLayer
		{
			get { return this._defaultInputLayer; }
		}

		#endregion //DefaultInputLayer

		#region Layers

        public IEnumerable<ILayer> Layers
		{
            get
            {
                return new ReadOnlyCollection<ILayer>(this._externalLayers);
            }
		}
		#endregion //Layers

		#region IsInitialized
		public bool IsInitialized
		{
			get
			{
				// The input list stays null until InitializeVisual has validated the layers and
				// stored it.
				return this._inputLayers != null;
			}
		} 
		#endregion //IsInitialized

		#endregion //Properties

		#region Methods

		#region GetLayer

		public ILayer GetLayer(LayerIdentifier id)
		{
			return this._externalLayers.FirstOrDefault(l => l.Identifier == id);
		}

		#endregion //GetLayer

		#region GetTransformation

		public Matrix GetTransformation(ILayer fromLayer, ILayer toLayer)
		{
			// An ILayer that doesn't implement ICoordinateSystem makes this cast throw
			// InvalidCastException; both wrapper types implement it.
			return GetTransformation((ICoordinateSystem)fromLayer, (ICoordinateSystem)toLayer);
		}

		public Matrix GetTransformation(LayerIdentifier fromLayerId, LayerIdentifier toLayerId)
		{
			var fromLayer = GetLayer(fromLayerId);
			var toLayer = GetLayer(toLayerId);

			// An unknown identifier is reported with its Name as the message.
			if (fromLayer == null)
				throw new UnknownLayerException(fromLayerId.Name);

			if (toLayer == null)
				throw new UnknownLayerException(toLayerId.Name);

			return this.GetTransformation(fromLayer, toLayer);
		}

		/// <summary>
		/// Converts through the neutral system. A neutral layer contributes no matrix, so when only
		/// one side is non-neutral, only that side's matrix is returned. When both sides are
		/// non-neutral, the source's ToNeutralTransform is combined with the target's
		/// FromNeutralTransform. For example, going from a layer with scale 2 and translation
		/// (100,50) to a neutral layer returns that layer's ToNeutralTransform alone.
		/// </summary>
		private static Matrix GetTransformation(ICoordinateSystem from, ICoordinateSystem to)
		{
			if (from.UseNeutralSystem && to.UseNeutralSystem)
				return Matrix.Identity;

			if (from.UseNeutralSystem && !to.UseNeutralSystem)
				return to.FromNeutralTransform;

			if (!from.UseNeutralSystem && to.UseNeutralSystem)
				return from.ToNeutralTransform;

			return from.ToNeutralTransform.Multiply(to.FromNeutralTransform);
		}
		#endregion //GetTransformation

		#region GetGeneralTransformation

		public GeneralTransform GetGeneralTransformation(ILayer fromLayer, UIElement toElement)
		{
            // The ILayer is mapped to its internal layer by identifier. An unmatched layer yields
            // null, and the private overload then throws ArgumentNullException.
            return this.GetGeneralTransformation( this.GetInternalLayer( fromLayer ), toElement );
		}

		public GeneralTransform GetGeneralTransformation(UIElement fromElement, ILayer toLayer)
		{
            return this.GetGeneralTransformation( fromElement, this.GetInternalLayer( toLayer ) );
		}
		#endregion //GetGeneralTransformation

		#endregion //Methods

		#region Specific Transformations

		#region InputToModelViewCanvasTransformation

		public Matrix InputToModelViewCanvasTransformation
		{
			get
			{
				// These use the external forms stored by InitializeVisual, so for aligned layers
				// the matrix reflects the last viewport update.
				return this.GetTransformation(this._inputExternalLayer, this._modelViewExternalLayer);
			}
		}
		#endregion //InputToModelViewCanvasTransformation

		#region InputToAdornerLayerTransformation

		public Matrix InputToAdornerLayerTransformation
		{
			get
			{
				return this.GetTransformation(this._inputExternalLayer, this._adornerExternalLayer);
			}
		}
		#endregion //InputToAdornerLayerTransformation

		#region ModelViewToAdornerLayerTransformation

		public Matrix ModelViewToAdornerLayerTransformation
		{
			get
			{
				return this.GetTransformation(this._modelViewExternalLayer, this._adornerExternalLayer);
			}
		}
		#endregion //ModelViewToAdornerLayerTransformation

		#region AdornerLayerToModelViewTransformation

		public Matrix AdornerLayerToModelViewTransformation
		{
			get
			{
				return this.GetTransformation(this._adornerExternalLayer, this._modelViewExternalLayer);
			}
		}
		#endregion //AdornerLayerToModelViewTransformation

		#region ModelViewToElementTransformation

		public GeneralTransform ModelViewToElementTransformation(UIElement targetElement)
		{
			return this.GetGeneralTransformation(this._modelViewLayer, targetElement);
		}
		#endregion //ModelViewToElementTransformation

		#region ElementToModelViewTransformation

		public GeneralTransform ElementToModelViewTransformation(UIElement targetElement)
		{
			return this.GetGeneralTransformation(targetElement, this._modelViewLayer);
		}
		#endregion //ElementToModelViewTransformation

		#region ElementToInputTransformation

		public GeneralTransform ElementToInputTransformation(UIElement sourceElement)
		{
            return this.GetGeneralTransformation( sourceElement, this._inputExternalLayer );
		}
		#endregion //ElementToInputTransformation

		#region ElementToAdornerTransformation

		public GeneralTransform ElementToAdornerTransformation(UIElement sourceElement)
		{
			return this.GetGeneralTransformation(sourceElement, this._adornerLayer);
		}
		#endregion //ElementToAdornerTransformation
		#endregion //Specific Transformations

		#region Events

		#region LayersInitialized
		/// <summary>
		/// Raised at the end of InitializeVisual with null event data.
		/// </summary>
		public event EventHandler LayersInitialized;
		#endregion //LayersInitialized

		#endregion //Events
	}
}
