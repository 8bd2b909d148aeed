using System.Linq;

namespace Infragistics.Prototypes.Model.Views
{
    #region IErrorHandler

    /// <summary>
    /// Enumerates causes of ErrorHandler.Handle method calls.
    /// </summary>
    public enum ErrorKind
    {
        /// <summary>
        /// No error; the default value.
        /// </summary>
        None,

        /// <summary>
        /// Target screen of the navigate operation was not loaded.
        /// </summary>
        NavigateTargetScreenNotFound,

        /// <summary>
        /// An operation named an element that could not be found.
        /// </summary>
        OperationTargetElementNotFound
    }

    /// <summary>
    /// Handler that handles errors raised by a <see cref="ViewHost"/> instance.
    /// </summary>
    public interface IErrorHandler
    {
        /// <summary>
        /// Handles an error.
        /// </summary>
        /// <param name="kind">Kind of the error the handler is being called for.</param>
        /// <param name="data">Additional data.</param>
        /// <remarks>
        /// <para class="note"><b>Note:</b> The handler is expected to either handle the error or to transform it to exception thrown from this method.</para>
        /// </remarks>
        void Handle(ErrorKind kind, ErrorData data);
    }

    #endregion // IErrorHandler
}
