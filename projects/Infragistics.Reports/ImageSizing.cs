namespace Infragistics.Reports
{
    /// <summary>
    /// How an image fills the area of its item.
    /// </summary>
    public enum ImageSizing
    {
        /// <summary>The picture keeps its size and is cut at the item's edges.</summary>
        Clip,

        /// <summary>The picture is stretched to the item's size.</summary>
        FitToBox,

        /// <summary>The picture is scaled to fit the item, keeping its proportions.</summary>
        FitProportional
    }
}
