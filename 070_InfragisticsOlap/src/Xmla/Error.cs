namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Describes an error returned from the XMLA provider.
    /// </summary>
    public class Error
    {
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the error source.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the help file.
        /// </summary>
        public string HelpFile { get; set; }

        /// <summary>
        /// Gets or sets the severity of the error.
        /// </summary>
        public string Severity { get; set; }
    }
}
