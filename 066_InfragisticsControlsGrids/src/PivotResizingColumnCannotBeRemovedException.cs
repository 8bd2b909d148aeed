using System;
using Infragistics;
using System.Globalization;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// The exception that is thrown when an attempt is made to remove a column whilst the column is being resized
    /// </summary>
    public class PivotResizingColumnCannotBeRemovedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PivotResizingColumnCannotBeRemovedException"/> class.
        /// </summary>
        public PivotResizingColumnCannotBeRemovedException()
            : base(string.Format(CultureInfo.CurrentCulture, Resources.GetString("PivotResizingColumnCannotBeRemovedException")))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotResizingColumnCannotBeRemovedException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public PivotResizingColumnCannotBeRemovedException(string message)
            : base(string.Format(CultureInfo.CurrentCulture, message))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotResizingColumnCannotBeRemovedException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception,
        /// or a null reference if no inner exception is specified.</param>
        public PivotResizingColumnCannotBeRemovedException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
