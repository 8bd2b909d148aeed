using System.Diagnostics;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Represents a scene instance that navigates to a url.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    public class UrlTarget : SceneInstance
    {
        #region Constructors
        /// <summary>
        /// Creates a new UrlTarget
        /// </summary>
        /// <param name="graph">The graph this instance will be a part of.</param>
        /// <param name="url">The url to navigate to</param>
        public UrlTarget(SceneGraph graph, string url) : base(graph)
        {
            // The url is stored as given, with no check, and ToString returns it.
            this._url = url;
        }
        #endregion Constructors

        #region Public Members

        #region Properties

        /// <summary>
        /// Gets the url
        /// </summary>
        public string Url
        {
            get { return _url; }
        }
        #endregion
        #endregion Public Members

        #region Overrides
        /// <summary>
        /// Gets the string representation of the url
        /// </summary>
        public override string ToString()
        {
            return this._url;
        }
        #endregion Overrides

        #region Data
        private readonly string _url;
        #endregion
    }
}
