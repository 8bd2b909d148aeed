using System.Windows.Media;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;
using Infragistics.Models.Presentation;

namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Represents a converter that can convert Color values to Brush objects and vice versa.
    /// </summary>
    public class ColorBrushConverter : DataConverter<Color, Brush>
    {
        #region Methods
        #region Public

        /// <summary>
        /// Converts the color to a SolidColorBrush.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The Color converted to a SolidColorBrush.</returns>
        public override Brush Convert(Color value, IConvertContext context)
        {
            // The default Color, with every channel at zero, means "unset" and yields no brush.
            // Fully transparent black therefore cannot be painted as a brush.
            if (value == _Default)
            {
                return null;
            }

            var dataEvaluation = context as DataEvaluation;

            if (dataEvaluation != null)
            {
                var rendererBinding = dataEvaluation.Context as DataRendererBindingContext;
                if (rendererBinding != null)
                {
                    // Outside design mode, a colour with alpha 0 is raised to alpha 1. This keeps
                    // the colour practically invisible while the brush is still non-transparent,
                    // so the element can still be hit-tested. For example, (0,255,0,0) becomes
                    // (1,255,0,0).
                    return new SolidColorBrush(CalculateColor(value, rendererBinding.IsDesignMode));
                }
            }

            return new SolidColorBrush(value);
        }

        /// <summary>
        /// Converts the SolidColorBrush to a Color.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The SolidColorBrush converted to a Color.</returns>
        public override Color ConvertBack(Brush value, IConvertContext context)
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region Utilities

        internal static Color CalculateColor(Color color, bool isDesignMode)
        {
            if (isDesignMode)
            {
                return color;
            }
            else if (color.A == 0)
            {
                return new Color { A = 0x01, R = color.R, G = color.G, B = color.B };
            }
            else
            {
                return color;
            }
        }
        #endregion
        #endregion

        #region Fields
        static readonly Color _Default = default(Color);
        #endregion
    }
}
