/*
 * Immutable pair of render style and target size, set only in the constructor through private
 * setters.
 */
using System.Windows;

namespace Infragistics.Prototypes.Services
{
    public class RenderOptions
    {
        public RenderOptions(RenderStyle style, Size size)
        {
            Style = style;
            Size = size;
        }

        public Size Size { get; private set; }

        public RenderStyle Style { get; private set; }
    }
}
