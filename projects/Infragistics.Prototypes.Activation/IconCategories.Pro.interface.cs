namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// Specifies a list deployment modes supported by the applications using activation.
    /// </summary>
    public enum DeploymentMode
    {
        /// <summary>
        /// Specifies local mode.
        /// </summary>
        Local,
        /// <summary>
        /// Specifies development mode.
        /// </summary>
        Dev,
        /// <summary>
        /// Specifies main mode.
        /// </summary>
        Main,
        /// <summary>
        /// Specifies production mode.
        /// </summary>
        Production,
        /// <summary>
        /// Specifies nightly mode.
        /// </summary>
        Nightly,
    }
}
