using System;
using Infragistics.Models.Data.Bindings;
using System.Windows;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
namespace Infragistics.Prototypes.Controls.Views.Bindings.Converters
{
    /// <summary>
    /// Represents a converter that convert between Infragistics.Prototypes.Model.Views.Controls.Shapes.Point and Point objects.
    /// </summary>
    public class PointConverter : DataConverter<Model.Views.Controls.Shapes.Point, System.Windows.Point>
    {
        #region Methods
        #region Public
        /// <summary>
        /// Converts a Infragistics.Prototypes.Model.Views.Controls.Shapes.Point to a Point.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The converted value.</returns>
        public override System.Windows.Point Convert(Model.Views.Controls.Shapes.Point value, IConvertContext context)
        {
            var polyline = context.Source as Polyline;

            if (polyline!= null)
            {
                // Both branches produce the same coordinates, so a Polyline source converts the
                // same way as any other source.
                return new System.Windows.Point(value.X, value.Y);
            }
            else
            {
                return new System.Windows.Point(value.X, value.Y);
            }
        }

        /// <summary>
        /// Converts a Point to a Infragistics.Prototypes.Model.Views.Controls.Shapes.Point.
        /// </summary>
        /// <param name="value">The value that is produced by the binding source.</param>
        /// <param name="context">The context in which the conversion happens.</param>
        /// <returns>The converted value.</returns>
        public override Model.Views.Controls.Shapes.Point ConvertBack(System.Windows.Point value, IConvertContext context)
        {
            throw new NotSupportedException();
        }
        #endregion
        #endregion
    }
}
