using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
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

        /// <summary>
        /// Opacity of a control inside a container: while the container is edited (<paramref name="editMode"/>), a hidden
        /// control stays shown at its own opacity so that it can be edited.
        /// </summary>
        public static double CalculateControlOpacity(double opacity, bool isVisible, bool editMode, DataEvaluation e)
        {
            return CalculateControlOpacity(opacity, isVisible || editMode, e);
        }

        /// <summary>
        /// Opacity of a control that can be disabled: a disabled control, or one in a disabled parent, is shown at half
        /// its opacity.
        /// </summary>
        public static double CalculateControlOpacity(double opacity, bool isVisible, bool isEnabled, bool hasDisabledParent, DataEvaluation e)
        {
            return CalculateControlOpacity(isEnabled && !hasDisabledParent ? opacity : opacity / 2, isVisible, e);
        }

        public static double CalculateControlOpacity(double opacity, bool isVisible, bool isEnabled, bool hasDisabledParent, bool editMode, DataEvaluation e)
        {
            return CalculateControlOpacity(isEnabled && !hasDisabledParent ? opacity : opacity / 2, isVisible, editMode, e);
        }

        /// <summary>
        /// Whether a control takes input: an enabled control that can be seen (<paramref name="opacity"/> above 0).
        /// </summary>
        public static bool CalculateIsEnabled(bool isEnabled, double opacity)
        {
            return isEnabled && opacity > 0;
        }

        /// <summary>
        /// As <see cref="CalculateIsEnabled(bool, double)"/>, and always while its container is edited.
        /// </summary>
        public static bool CalculateIsEnabled(bool isEnabled, bool editMode, double opacity)
        {
            return editMode || CalculateIsEnabled(isEnabled, opacity);
        }

        /// <summary>
        /// A fill color: a disabled control's is shown at half its alpha.
        /// </summary>
        public static Color CalculateColor(bool isEnabled, Color color)
        {
            return isEnabled ? color : Color.FromArgb((byte)(color.A / 2), color.R, color.G, color.B);
        }

        /// <summary>
        /// A border or text color, disabled as <see cref="CalculateColor"/>.
        /// </summary>
        public static Color CalculateBorderColor(bool isEnabled, Color color)
        {
            return CalculateColor(isEnabled, color);
        }

        /// <summary>
        /// A color without effects: a disabled control's is its gray of the same brightness.
        /// </summary>
        public static Color CalculateNoEffectsColor(bool isEnabled, Color color)
        {
            if (isEnabled)
                return color;
            var gray = (byte)((color.R * 30 + color.G * 59 + color.B * 11) / 100);
            return Color.FromArgb(color.A, gray, gray, gray);
        }

        /// <summary>
        /// The strip color of a tab bar: while the bar is edited, at half its alpha so that the edited content shows.
        /// </summary>
        public static Color CalculateTabBarStripColor(Color stripBackground, bool editMode)
        {
            return CalculateColor(!editMode, stripBackground);
        }

        /// <summary>
        /// Whether a list's item template is being edited: the list is edited and in its template edit mode.
        /// </summary>
        public static bool EditingItem(bool editMode, bool templateEditMode)
        {
            return editMode && templateEditMode;
        }

        internal static bool CalculateClipToContainer(bool clipToContainer, ClipToParentOption clipToParentOption)
        {
            // Only None defers to the template's clipToContainer value; any other option
            // clips exactly when it equals Clip.
            return clipToParentOption == ClipToParentOption.None
                       ? clipToContainer
                       : clipToParentOption == ClipToParentOption.Clip;
        }
    }
}
