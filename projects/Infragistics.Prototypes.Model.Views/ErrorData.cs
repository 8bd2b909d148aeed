/*
 * Abstract error descriptor with a single shared empty instance for callers that have no error to
 * report.
 */
namespace Infragistics.Prototypes.Model.Views
{
    /// <summary>
    /// Holds information about an error.
    /// </summary>
    public abstract class ErrorData
    {
        /// <summary>
        /// Gets an instance of empty <see cref="ErrorData"/>.
        /// </summary>
        public static ErrorData Empty
        {
            get { return _EmptyErrorData; }
        }

        /// <summary>
        /// Prevent instantiation outside this object graph.
        /// </summary>
        protected ErrorData()
        {
        }

        /// <summary>
        /// Built once with the type.
        /// </summary>
        private static readonly ErrorData _EmptyErrorData = new EmpyErrorData();

        /// <summary>
        /// Private subclass, so Empty is the only way to obtain an instance.
        /// </summary>
        private class EmpyErrorData : ErrorData
        {
            public EmpyErrorData()
            {
            }
        }
    }
}
