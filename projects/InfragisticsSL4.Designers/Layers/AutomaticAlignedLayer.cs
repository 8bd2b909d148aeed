/*
 * Wraps an internal layer so that it follows the designer viewport through a render transform
 * instead of working in neutral coordinates. LayerManager creates it for layers marked with
 * RequireRenderTransformAlignAttribute and calls ViewportUpdated on every viewport change. Each
 * call pushes a new transform and clip into the layer through IRenderTransformAlign and rebuilds
 * the two matrices. Because UseNeutralSystem is false, LayerManager.GetTransformation uses those
 * matrices whenever it converts points to or from this layer, so they must track the latest
 * viewport.
 */
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Designers.Layers
{
    internal class AutomaticAlignedLayer : ILayer, ICoordinateSystem, INotifyViewportUpdated
    {
        private readonly LayerAlignment _alignment;
        private readonly IRenderTransformAlign _alignmentDefinition;
        private readonly IInternalLayer _layer;

        private Matrix _toNeutralTransform;
        private Matrix _fromNeutralTransform;

        internal AutomaticAlignedLayer( LayerAlignment alignment, IRenderTransformAlign alignmentDefinition, IInternalLayer layer )
        {
            _alignment = alignment;
            _alignmentDefinition = alignmentDefinition;
            _layer = layer;

            // A translation of 0 and a scale of 1 give identity matrices, so points pass through
            // unchanged until the first viewport update.
            LayerUtils.UpdateTransformationMatrices(0, 0, 1, out this._fromNeutralTransform, out this._toNeutralTransform);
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
                return false;
            }
        }

        public Matrix ToNeutralTransform
        {
            get
            {
                return this._toNeutralTransform;
            }
        }

        public Matrix FromNeutralTransform
        {
            get
            {
                return this._fromNeutralTransform;
            }
        }

        public void ViewportUpdated(Point center, double zoom, Size realSize)
        {
            // Zoom is a percentage: 200 gives a factor of 2, and 50 gives a factor of 0.5.
            double scaleFactor = zoom / 100;
            Point initialTranslate = new Point(0, 0);
            Point offset;
            // The ScaleTranslate case scales first and then translates. For example, center
            // (300,200), zoom 200 and size 800x600 give a translation of (-200,-100), so the
            // scaled center (600,400) lands at the middle (400,300). The clip stays at the origin,
            // and the matrices use that translation with factor 2.
            if(this._alignment == LayerAlignment.ScaleTranslate)
            {
                var scale = new ScaleTransform();
                var translate = new TranslateTransform();

                UpdateScale(zoom, scale);
                UpdateTranslate(center, zoom, realSize, translate);

                offset = new Point(0, 0);
                initialTranslate = new Point(translate.X, translate.Y);

                this._alignmentDefinition.Transformation = CreateGroup(scale, translate);
            }
            else if(this._alignment == LayerAlignment.Translate)
            {
                var translate = new TranslateTransform();
                
                UpdateTranslate(center, zoom, realSize, translate);

                // The Translate case shifts the layer by the same offset but does not scale it.
                // The clip is placed at the negated translation, (200,100) for the numbers above,
                // so after the shift it covers the viewport; the matrices use a scale of 1.
                offset = new Point(center.X * scaleFactor - realSize.Width / 2, center.Y * scaleFactor - realSize.Height / 2);
                initialTranslate = new Point(translate.X, translate.Y);
                this._alignmentDefinition.Transformation = translate;
            }
            else
            {
                // Every other alignment scales only. The matrices keep a translation of (0,0),
                // while the clip is offset by the scaled center minus half the size.
                var scale = new ScaleTransform();

                UpdateScale(zoom, scale);

                offset = new Point(center.X * scaleFactor - realSize.Width / 2, center.Y * scaleFactor - realSize.Height / 2);
                this._alignmentDefinition.Transformation = scale;
            }

            this._alignmentDefinition.ClipGeometry = new RectangleGeometry
                                                         {
                                                             Rect = new Rect(offset, realSize)
                                                         };

            LayerUtils.UpdateTransformationMatrices(initialTranslate.X, initialTranslate.Y, this._alignment == LayerAlignment.Translate ? 1 : scaleFactor, out this._fromNeutralTransform, out this._toNeutralTransform);
        }

        #region Utilities

        private static void UpdateTranslate(Point center, double zoom, Size realSize, TranslateTransform translate)
        {
            var zoomFactor = zoom / 100;
            // The int cast truncates toward zero, so the translation is in whole pixels. The
            // matrices receive this truncated value, while the clip offsets use the unrounded
            // product.
            translate.X = (int)(realSize.Width / 2 - center.X * zoomFactor);
            translate.Y = (int)(realSize.Height / 2 - center.Y * zoomFactor);
        }

        private static void UpdateScale(double zoom, ScaleTransform scale)
        {
            var zoomFactor = zoom / 100;
            scale.ScaleX = zoomFactor;
            scale.ScaleY = zoomFactor;
        }

        private static TransformGroup CreateGroup(ScaleTransform scale, TranslateTransform translate)
        {
            // TransformGroup applies its children in order, so the scale comes before the
            // translation.
            var group = new TransformGroup();
            group.Children.Add(scale);
            group.Children.Add(translate);

            return group;
        }
        #endregion //Utilities
    }
}
