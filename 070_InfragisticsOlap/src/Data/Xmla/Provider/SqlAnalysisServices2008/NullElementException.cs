/*
 * Raised when an expected XML element is absent; its message comes from localized resources and
 * can name the missing tag.
 */
using System;
using System.Globalization;
using Infragistics.Olap.Xmla;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class NullElementException : DeserializeException
    {
        #region Constructor

        /// <summary>
        /// This parameterless form is the one Deserializer throws, so its message names no tag.
        /// </summary>
        public NullElementException()
            : base(string.Format(CultureInfo.CurrentCulture, XmlaResources.GetString("NullElementException")))
        {
        }

        /// <summary>
        /// The tag name fills the format placeholder in the resource string.
        /// </summary>
        public NullElementException(string tagName)
            : base(string.Format(CultureInfo.CurrentCulture, XmlaResources.GetString("NullElementExceptionWithTag"), tagName))
        {
        }

        public NullElementException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion // Constructor
    }
}
