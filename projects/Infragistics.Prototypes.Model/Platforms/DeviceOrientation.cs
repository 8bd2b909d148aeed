namespace Infragistics.Prototypes.Model.Platforms
{
    /// <summary>
    /// Device orientation.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public enum DeviceOrientation
    {
        /// <summary>
        /// Not set.
        /// </summary>
        None = 0,

        /// <summary>
        /// Portrait.
        /// </summary>
        Portrait,

        /// <summary>
        /// Landscape.
        /// </summary>
        Landscape,

        /// <summary>
        /// No device orientation (the same as <see cref="None"/>).
        /// </summary>
        Plain = None,

        // The name ViewportPropertiesViewModel uses for "no orientation chosen".
        Unknown = None,
    }
}
