using Infragistics.Prototypes.Services.Errors;
using System;

namespace Infragistics.Prototypes.Services.Errors
{
	/// <summary>
	/// Extension methods for <see cref="IErrorHandlerServices"/>.
	/// </summary>
	public static class IErrorHandlerServicesExtensions
	{
		/// <summary>
		/// Shows an error dialog.
		/// </summary>
		/// <typeparam name="TError">
		/// Type of the error code.
		/// </typeparam>
		/// <param name="type">
		/// The type of the dialog, can be modeless or modal.
		/// </param>
		/// <param name="errorCode">
		/// Error that occurred.
		/// </param>
		/// <param name="icon">
		/// Icon that describes the severity of the error.
		/// </param>
		/// <param name="error">
		/// <see cref="Exception"/> that occurred, if any. May be <see langword="null" />.
		/// </param>
		public static void Show<TError>(this IErrorHandlerServices services,
            DialogType type,
			TError errorCode,
			ErrorSeverity severity = ErrorSeverity.Undefined,
			ErrorIcon icon = ErrorIcon.Undefined,
			string dialogTitle = null,
			string shortTitle = null,
			string description = null,
			string detail = null,
			Exception error = null,
			Action<ErrorData> report = null,
			string reportTitle = null,
			Action<ErrorData> ok = null,
			string okTitle = null,
			Action<ErrorData> retry = null,
			string retryTitle = null,
			Action<ErrorData> cancel = null,
			string cancelTitle = null
			)
			where TError : struct
		{
			// The struct constraint cannot require an enum, so this is checked at run time, before
			// any ErrorData is built or shown.
			if (!typeof(TError).IsEnum)
				throw new InvalidOperationException(EX.TypeMustBeAnEnum);

			// The slot after reportTitle is always null here. Show offers no close callback;
			// ShowModal is the overload that passes one.
			var errorData = new ErrorData(typeof(TError), errorCode as Enum, severity, icon, dialogTitle, shortTitle, description, detail, error, report, reportTitle, null, ok, okTitle, retry, retryTitle, cancel, cancelTitle);

			services.Show(type, errorData);
		}

		/// <summary>
		/// Shows an error message as a Modal Dialog.
		/// </summary>
		/// <typeparam name="TError">
		/// Type of the error code.
		/// </typeparam>
		/// <param name="errorCode">
		/// Error that occurred.
		/// </param>
		/// <param name="icon">
		/// Icon that describes the severity of the error.
		/// </param>
		/// <param name="error">
		/// <see cref="Exception"/> that occurred, if any. May be <c>null</c>.
		/// </param>
		/// <param name="innerException">
		/// Another name for <paramref name="error"/>, used when <paramref name="error"/> is <c>null</c>.
		/// </param>
		/// <param name="onOK">
		/// Another name for <paramref name="ok"/>, used when <paramref name="ok"/> is <c>null</c>.
		/// </param>
		public static void ShowModal<TError>(this IErrorHandlerServices services,
			TError errorCode,
			ErrorSeverity severity = ErrorSeverity.Undefined,
			ErrorIcon icon = ErrorIcon.Undefined,
			string dialogTitle = null,
			string shortTitle = null,
			string description = null,
			string detail = null,
			Exception error = null,
			Action<ErrorData> report = null,
			string reportTitle = null,
			Action<ErrorData> ok = null,
			string okTitle = null,
			Action<ErrorData> retry = null,
			string retryTitle = null,
			Action<ErrorData> cancel = null,
			string cancelTitle = null,
			Action close = null,
			Exception innerException = null,
			Action<ErrorData> onOK = null
			)
			where TError : struct
		{
			// Same run-time enum check as Show, for the same reason.
			if (!typeof(TError).IsEnum)
				throw new InvalidOperationException(EX.TypeMustBeAnEnum);

			// Identical to Show, except that the close callback is passed through as the last
			// argument.
			var errorData = new ErrorData(typeof(TError), errorCode as Enum, severity, icon, dialogTitle, shortTitle, description, detail, error ?? innerException, report, reportTitle, null, ok ?? onOK, okTitle, retry, retryTitle, cancel, cancelTitle, close);

			// Always modal; callers cannot pick the dialog type through this overload.
			services.Show(DialogType.Modal, errorData);
		}
	}
}
