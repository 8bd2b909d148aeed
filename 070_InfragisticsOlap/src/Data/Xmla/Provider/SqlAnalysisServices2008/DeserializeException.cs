/*
 * Base exception for failures while reading XMLA response XML; NullElementException derives from
 * it.
 */
using System;
using System.Globalization;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    public class DeserializeException : Exception
    {
        #region Constructor

        public DeserializeException()
        {
        }

        /// <summary>
        /// The message goes through string.Format with no arguments, so doubled braces collapse to
        /// one and a lone brace raises FormatException.
        /// </summary>
        public DeserializeException(string message)
            : base(string.Format(CultureInfo.CurrentCulture, message))
        {
        }

        public DeserializeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion // Constructor
    }
}
