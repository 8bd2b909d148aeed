using System;
using Infragistics.Prototypes.Services.Errors;

namespace Infragistics.Prototypes.Services
{
	/// <summary>
	/// Provides extension methods for the Notification services.
	/// </summary>
	public static class INotificationServicesExtensions
	{
		/// <summary>
		/// Invokes dialog notification showing the error to the end-user.
		/// Offers simplified facility compared to the <see cref="INotificationServices.Error"/> which requires passing in the <see cref="ErrorData"/>.
		/// Use this method when you have a strongly-typed enumeration of error codes.
		/// </summary>
		/// <typeparam name="TError">Type for the enumeration of the possible error codes.</typeparam>
		/// <param name="services">Instance of <see cref="INotificationServices"/>.</param>
		/// <param name="type">Type of the dialog to show.</param>
		/// <param name="errorCode">Strongly-typed error code.</param>
		/// <param name="severity">The severity of the problem.</param>
		/// <param name="icon">Icon which represents the dialog pictorially.</param>
		/// <param name="dialogTitle">Title / caption of the error dialog (e.g. Could not complete operation).</param>
		/// <param name="shortTitle">Short title of the problem, e.g. Cannot load file (i.e. main message to user).</param>
		/// <param name="description">Second message text with more details, e.g. file MyResource.cs cannot be found.</param>
		/// <param name="detail">multi-line text which shows in bigger console like TextBox, wrapped in expander, which can
		/// show things like Exception.ToString()</param>
		/// <param name="error">Exception that has been caught - good to include if you already have one.</param>
		/// <param name="report">
		/// Report an error dialogs can be displayed in error situations we didn't forsee -
		/// we can ask the user to provide us with data and help us correct the problem. For example, we can ask them to send us a crash
		/// report with an email address and comments.</param>
		/// <param name="reportTitle">Report title (button title) - the call-to-action message, e.g. "Report Problem".</param>
		/// <param name="ok">OK actions are also always confirming the user sees the message.</param>
		/// <param name="okTitle">Title for the "OK" button used if ok is provided.</param>
		/// <param name="retry">
		/// Retry action dialogs usually follow some error and the user can try to correct their mistake (wrong password for the web service),
		/// and make another attempt. If the Retry button is clicked, the entire activity may be retried -
		/// it's up to the caller to implement the undo behavior or it may be handled automatically (e.g. load).</param>
		/// <param name="retryTitle">Title for the "Retry" button used if retry is provided.</param>
		/// <param name="cancel">Cancel actions usually abort the important activity in-progress (e.g. Compile).</param>
		/// <param name="cancelTitle">Title for the "Cancel" button used if cancel is provided</param>
		public static void Error<TError>(this INotificationServices services, DialogType type,
			TError errorCode, ErrorSeverity severity = ErrorSeverity.Undefined, ErrorIcon icon = ErrorIcon.Undefined,
			string dialogTitle = null, string shortTitle = null, string description = null, string detail = null, Exception error = null,
			Action<ErrorData> report = null, string reportTitle = null,
			Action<ErrorData> ok = null, string okTitle = null,
			Action<ErrorData> retry = null, string retryTitle = null,
			Action<ErrorData> cancel = null, string cancelTitle = null)
			where TError : struct
		{
			// The struct constraint cannot restrict TError to enums, so this runtime check is what
			// keeps non-enum value types such as int from reaching the cast below.
			if (!typeof(TError).IsEnum)
				throw new InvalidOperationException(EX.TypeMustBeAnEnum);

			// The double cast boxes the generic value and then views the box as Enum; a direct
			// cast from TError to Enum does not compile. The enum type is passed alongside it so
			// the code can be interpreted against its own enumeration.
			var data = new ErrorData(typeof(TError), (Enum)(object)errorCode, severity,
				icon, dialogTitle, shortTitle, description, detail, error, report, reportTitle,
				ok, okTitle, retry, retryTitle, cancel, cancelTitle);
			// Every optional argument is forwarded unchanged, so unset buttons and texts reach
			// ErrorData as null and their meaning is left to that type and to the notification
			// service.
			services.Error(type, data);
		}

		/// <summary>
		/// Actions are offered to user via a dialog. Modal dialogs require the user to decide what to do before proceeding.
		/// Offers simplified facility compared to the <see cref="INotificationServices.Error"/> which requires passing in the <see cref="ErrorData"/>.
		/// </summary>
		/// <typeparam name="TError">Type for the enumeration of the possible error codes.</typeparam>
		/// <param name="services">Instance of <see cref="INotificationServices"/>.</param>
		/// <param name="errorCode">Strongly-typed error code.</param>
		/// <param name="severity">The severity of the problem.</param>
		/// <param name="icon">Icon which represents the dialog pictorially.</param>
		/// <param name="dialogTitle">Title of the error dialog (e.g. Could not complete operation).</param>
		/// <param name="shortTitle">Short title of the problem, e.g. Cannot load file (i.e. main message to the user).</param>
		/// <param name="description">Second message text with more details, e.g. file MyResource.cs cannot be found.</param>
		/// <param name="detail">multi-line text which shows in bigger console like TextBox, wrapped in expander, which can
		/// show things like Exception.ToString()</param>
		/// <param name="report">
		/// Report errors dialogs can be displayed in error situations we didn't forsee -
		/// we can ask the user to provide us with data and help us correct the problem. For example, we can ask them to send us a crash
		/// report with an email address and comments.</param>
		/// <param name="reportTitle">Report title (button title) - the call to action message e.g. "Report Problem".</param>
		/// <param name="ok">OK actions are also always confirming the user sees the message.</param>
		/// <param name="okTitle">Title for the "OK" button used if ok is provided.</param>
		/// <param name="retry">
		/// Retry action dialogs usually follow some error and the user can try to correct their mistake (wrong password for the web service),
		/// and make another attempt. If the Retry button is clicked the entire activity may be retried -
		/// it's up to the caller to implement the undo behavior or it may be handled automatically (e.g. load).</param>
		/// <param name="retryTitle">Title for the "Retry" button used if retry is provided.</param>
		/// <param name="cancel">Cancel actions usually abort the important activity in-progress (e.g. Compile).</param>
		/// <param name="cancelTitle">Title for the "Cancel" button used if cancel is provided</param>
		/// <param name="error">Exception that has been caught - good to include if you already have one.</param>
		public static void ErrorModal<TError>(this INotificationServices services,
			TError errorCode, ErrorSeverity severity = ErrorSeverity.Undefined, ErrorIcon icon = ErrorIcon.Undefined,
			string dialogTitle = null, string shortTitle = null, string description = null, string detail = null, Exception error = null,
			Action<ErrorData> report = null, string reportTitle = null,
			Action<ErrorData> ok = null, string okTitle = null,
			Action<ErrorData> retry = null, string retryTitle = null,
			Action<ErrorData> cancel = null, string cancelTitle = null)
			where TError : struct
		{
			// Same enum guard as in Error; it runs before any ErrorData is built, so a bad type
			// argument never shows a dialog.
			if (!typeof(TError).IsEnum)
				throw new InvalidOperationException(EX.TypeMustBeAnEnum);

			// Identical construction to Error; the only difference between the two helpers is the
			// dialog type passed on the next line.
			var data = new ErrorData(typeof(TError), (Enum)(object)errorCode, severity,
				icon, dialogTitle, shortTitle, description, detail, error, report, reportTitle,
				ok, okTitle, retry, retryTitle, cancel, cancelTitle);
			// The dialog type is fixed to Modal, which is why this overload takes no DialogType
			// parameter.
			services.Error(DialogType.Modal, data);
		}
	}
}
