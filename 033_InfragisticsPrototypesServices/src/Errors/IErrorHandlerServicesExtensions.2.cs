/*
 * Extension methods that build an ErrorData from an enum error code plus optional severity, icon,
 * texts, exception and button callbacks, then pass it to IErrorHandlerServices.Show. Show lets the
 * caller pick the dialog type. ShowModal always uses DialogType.Modal and also accepts a close
 * callback.
 */
using System;

namespace Infragistics.Prototypes.Services.Errors
{
	public static class IErrorHandlerServicesExtensions
	{
		#region Show

		/// <summary>
		/// Every optional parameter defaults to null or Undefined and is passed unchanged into the
		/// ErrorData.
		/// </summary>
		public static void Show<TError>(
			this IErrorHandlerServices services,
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
			string cancelTitle = null )
			where TError : struct
		{
			// The struct constraint also admits non-enum types, so this run-time check rejects
			// them with InvalidOperationException before any ErrorData is built.
			if ( !typeof( TError ).IsEnum )
				throw new InvalidOperationException( EX.TypeMustBeAnEnum );

			var eventArgs = new ErrorData( typeof(TError), errorCode as Enum, severity, icon, dialogTitle, shortTitle, description, detail, error,
				report, reportTitle, ok, okTitle, retry, retryTitle, cancel, cancelTitle );

			services.Show( type, eventArgs );
		}

		public static void ShowModal<TError>(
			this IErrorHandlerServices services,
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
			Action close = null )
			where TError : struct
		{
			if ( !typeof( TError ).IsEnum )
				throw new InvalidOperationException( EX.TypeMustBeAnEnum );

			var eventArgs = new ErrorData( typeof( TError ), errorCode as Enum, severity, icon, dialogTitle, shortTitle, description, detail, error,
				report, reportTitle, ok, okTitle, retry, retryTitle, cancel, cancelTitle, close );

			// Unlike Show, the dialog type is fixed to Modal here, and only this overload forwards
			// close.
			services.Show( DialogType.Modal, eventArgs );
		}

		#endregion
	}
}
