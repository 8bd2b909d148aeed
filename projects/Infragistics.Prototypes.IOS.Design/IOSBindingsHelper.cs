/*
 * Picks the tab bar strip color: while editing, alpha is capped at 100 with RGB kept, and
 * otherwise the color is returned unchanged. For example, A=255 becomes A=100, while A=80 is left
 * as it is.
 */
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Design
{
    public static class IOSBindingsHelper
    {
        /// <summary>
        /// Highest alpha the strip may show while editing.
        /// </summary>
        const byte MaxAlphaForTabStripBackgroundWhileEditing = 100;
        
        public static Color CalculateTabBarStripColor(Color stripBackgroundColor, bool isEditing )
        {
            if (!isEditing)
            {
                return stripBackgroundColor;
            }

            if (stripBackgroundColor.A <= MaxAlphaForTabStripBackgroundWhileEditing)
            {
                return stripBackgroundColor;
            }

            Color computedColor = new Color { A = MaxAlphaForTabStripBackgroundWhileEditing, B = stripBackgroundColor.B, G = stripBackgroundColor.G, R = stripBackgroundColor.R };
            
            return computedColor;
           
        }
    }
}
