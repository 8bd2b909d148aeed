/*
 * External form for layers marked with RequireNeutralAlignAttribute. It shares the wrapped layer's
 * identifier and reports that the layer already works in neutral coordinates, so
 * LayerManager.GetTransformation skips its matrices. It doesn't implement INotifyViewportUpdated,
 * so it is never told of viewport changes itself.
 */
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Designers.Layers
{
    internal class NeutralAlignedLayer : ILayer, ICoordinateSystem
    {
        private readonly IInternalLayer _layer;

        internal NeutralAlignedLayer(IInternalLayer layer)
        {
            this._layer = layer;
        }

        public LayerIdentifier Identifier
        {
            get
            {
                return this._layer.Identifier;
            }
        }

        public bool UseNeutralSystem
        {
            get
            {
                return true;
            }
        }

        public Matrix ToNeutralTransform
        {
            get
            {
                return Matrix.Identity;
            }
        }

        public Matrix FromNeutralTransform
        {
            get
            {
                return Matrix.Identity;
            }
        }
    }
}
