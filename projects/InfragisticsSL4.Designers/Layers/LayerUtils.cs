/*
 * Builds the pair of matrices that convert between a layer's coordinates and the neutral system
 * from one translation and one uniform scale.
 */
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Designers.Layers
{
    internal static class LayerUtils
    {
        internal static void UpdateTransformationMatrices(double translateX, double translateY, double scale, out Matrix fromNeutralTransform, out Matrix toNeutralTransform)
        {
            // Read left to right, as the row-vector Matrix convention applies them, toNeutral
            // scales then translates, and fromNeutral undoes it. With (100,50) and scale 2, the
            // point (10,10) goes to (120,70) and back. A scale of 0 makes 1 / scale infinite.
            var scaleFromNeutral = MathHelper.ScaleMatrix(1 / scale, 1 / scale, 0, 0);
            var translateFromNeutral = MathHelper.TranslationMatrix(-translateX, -translateY);
            fromNeutralTransform = translateFromNeutral.Multiply(scaleFromNeutral);

            var scaleToNeutral = MathHelper.ScaleMatrix(scale, scale, 0, 0);
            var translateToNeutral = MathHelper.TranslationMatrix(translateX, translateY);
            toNeutralTransform = scaleToNeutral.Multiply(translateToNeutral);
        }
    }
}
