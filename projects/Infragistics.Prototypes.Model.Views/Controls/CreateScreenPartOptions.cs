using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Options applied by Create. Null properties leave the defaults untouched, and Size applies
    /// only when it has a value. InitialContent items are cloned, and annotations are routed to the
    /// annotation layer.
    /// </summary>
    public class CreateScreenPartOptions
    {
        /// <summary>
        /// Gets and sets the initial screen part content.
        /// </summary>
        public IEnumerable<DataObject> InitialContent { get; set; }

        /// <summary>
        /// Gets and sets the preferred screen part size.
        /// </summary>
        public OptionalDimensions Size { get; set; }

        /// <summary>
        /// Gets and sets the border color.
        /// </summary>
        public Color? BorderColor { get; set; }

        /// <summary>
        /// Gets and sets the border thickness.
        /// </summary>
        public Thickness? BorderThickness { get; set; }

        /// <summary>
        /// Gets and sets the background color.
        /// </summary>
        public Color? Background { get; set; }

        /// <summary>
        /// Gets and sets the corner radius.
        /// </summary>
        public CornerRadius? CornerRadius { get; set; }

        /// <summary>
        /// Gets and sets the opacity.
        /// </summary>
        public double? Opacity { get; set; }
    }
}
