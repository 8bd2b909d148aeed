namespace Infragistics.Controls.Reports
{
    /// <summary>
    /// Specifies the options for tagging the print document.
    /// </summary>
    public enum PageOrientation
    {
        /// <summary>
        /// Document prints with the page's height greater than its width.
        /// </summary>
        Portrait,
        /// <summary>
        /// Document prints with the page's width greater than its height.
        /// </summary>
        Landscape
    }
}
