using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Views
{
    /// <summary>
    /// Provides methods that can be called from XAML for binding templates.
    /// </summary>
    public static class BindingsHelper
    {
        internal const bool BooleanTrue = true;
        internal const bool BooleanFalse = false;


        /// <summary>
        /// Calculates the visibility of the control.
        /// </summary>
        /// <param name="isVisible">if set to <c>true</c> the control is visible outside design mode.</param>
        /// <param name="e">The data evaluation.</param>
        /// <returns></returns>
        public static bool CalculateControlVisibility(bool isVisible, DataEvaluation e)
        {
            // Throws InvalidCastException if the evaluation context is not a
            // DataRendererBindingContext.
            var isDesignMode = ((DataRendererBindingContext)e.Context).IsDesignMode;
            if (!isDesignMode)
            {
                return isVisible;
            }
            // In design mode the control always stays in the layout so it can still be selected
            // and edited.
            return true;
        }

        /// <summary>
        /// Calculates the opacity of the control.
        /// </summary>
        /// <param name="opacity">The control opacity.</param>
        /// <param name="isVisible">if set to <c>true</c> the control is visible in the design preview.</param>
        /// <param name="e">The data evaluation.</param>
        /// <returns></returns>
        public static double CalculateControlOpacity(double opacity, bool isVisible, DataEvaluation e)
        {
            var isDesignMode = ((DataRendererBindingContext)e.Context).IsDesignMode;
            if (isDesignMode)
            {
                // In design mode a hidden control gets opacity 0 whatever its own opacity is,
                // because CalculateControlVisibility always returns true here and opacity is what
                // hides it.
                if (!isVisible)
                {
                    return 0;
                }
                return opacity;
            }
            // The opacity cannot be 0, or the mouse events won't fire for the control.
            return opacity == 0 ? 0.002 : opacity;
        }

        internal static bool CalculateClipToContainer(bool clipToContainer, ClipToParentOption clipToParentOption)
        {
            // Only FromTemplate defers to the template's clipToContainer value; any other option
            // clips exactly when it equals True.
            return clipToParentOption == ClipToParentOption.FromTemplate
                       ? clipToContainer
                       : clipToParentOption == ClipToParentOption.True;
        }
    }
}
