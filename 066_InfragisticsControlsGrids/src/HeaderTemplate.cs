using System.Windows;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represents a single header template for the <see cref="XamPivotGrid"/>.
    /// </summary>
    [System.Windows.Markup.ContentProperty("Template")]
    public class HeaderTemplate
    {
        /// <summary>
        /// Gets or sets the DataTemplate applied for the Hierarchy, Level, Label combination.
        /// </summary>
        public DataTemplate Template { get; set; }

        /// <summary>
        /// Gets or sets the Unique name of the PivotAxis for which the custom header template will be applied.
        /// </summary>
        public string Hierarchy { get; set; }

        /// <summary>
        /// Gets or sets the ordinal index of the HierarchyAxis level for which the custom header template will be applied.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets the caption of the Hierarchy, Level combination for which the custom header template will be applied.
        /// </summary>
        public string Label { get; set; }
    }
}
