using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// A Control that is used as a resize indicator in the Pivot grid
    /// </summary>
    public class PivotResizingIndicator : Control
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PivotResizingIndicator"/> class.
        /// </summary>
        public PivotResizingIndicator()
        {
            // Makes the indicator's look come from its default style.
            this.DefaultStyleKey = typeof(PivotResizingIndicator);
        }
    }
}
