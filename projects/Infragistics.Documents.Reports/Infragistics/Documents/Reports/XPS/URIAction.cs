/*
 * Action that opens an external URI; the URI string is kept unchanged.
 */
using System;


namespace Infragistics.Documents.Reports.XPS
{
    internal class URIAction : Action
    {
        #region Fields

        private string _uri;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Rejects null, but an empty or malformed string is accepted as it is.
        /// </summary>
        public URIAction(string uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            _uri = uri;
        }

        #endregion // Constructor

        #region Properties

        #region Public

        public override ActionType Type
        {
            get { return ActionType.URI; }
        }

        public string URI
        {
            get { return _uri; }
        }

        #endregion // Public

        #endregion // Properties
    }
}
