namespace Infragistics.Documents.Reports.Report.Preferences.XPS
{
    /// <summary>
    /// Represents an application-level configuration options of the exporter.
    /// </summary>
    internal class XpsPreferences : IXpsPreferences
    {
        #region Member Variables

        IXpsInfo _info;

        #endregion Member Variables

        #region Construction

        /// <summary>
        /// Initializes a new instance of the XpsPreferences class.
        /// </summary>
        public XpsPreferences()
        {
            // Info is made here and has no setter, so it is never null. Settings are changed
            // through it.
            _info = new XpsInfo();
        }

        #endregion Construction

        #region Properties

        #region Info

        /// <summary>
        /// Gets an object containing the descriptive information related to the XPS document.
        /// </summary>
        public IXpsInfo Info
        {
            get { return _info; }
        }
        #endregion Info

        #endregion Properties
    }
}
