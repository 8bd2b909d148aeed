/*
 * Builds an ErrorData record from an enum error code plus optional texts, exception and button
 * callbacks, then passes it to INotificationServices.Error with a dialog type. Error lets the
 * caller choose the dialog type, while ErrorModal always uses DialogType.Modal. The enum's Type
 * goes along with the boxed code, so the receiver can tell which enum the code belongs to.
 */
using System;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Errors;

namespace Infragistics.Prototypes.Services
{
    public static class INotificationServicesExtensions
    {

        public static void Error<TError>(this INotificationServices services, DialogType type, TError errorCode, ErrorSeverity severity = ErrorSeverity.Undefined, ErrorIcon icon = ErrorIcon.Undefined, string dialogTitle = null, string shortTitle = null, string description = null, string detail = null, Exception error = null, Action<ErrorData> report = null, string reportTitle = null, string reportSubtitle = null, Action<ErrorData> ok = null, string okTitle = null, Action<ErrorData> retry = null, string retryTitle = null, Action<ErrorData> cancel = null, string cancelTitle = null)
            where TError : struct
        {
            // The struct constraint still admits types such as int or DateTime, so the enum
            // requirement is checked at run time and throws before anything is shown.
            if (!typeof(TError).IsEnum)
                throw new InvalidOperationException(EX.TypeMustBeAnEnum);

            // Because TError is known to be an enum here, the as cast boxes errorCode into a
            // non-null Enum.
            var data = new ErrorData(typeof(TError), errorCode as Enum, severity, icon, dialogTitle, shortTitle, description, detail, error, report, reportTitle, reportSubtitle, ok, okTitle, retry, retryTitle, cancel, cancelTitle);
            services.Error(type, data);
        }

        /// <summary>
        /// Here reportSubtitle comes after retryTitle, unlike in Error, so positional callers must
        /// follow this order; it still fills the same ErrorData slot.
        /// </summary>
        public static void ErrorModal<TError>(this INotificationServices services, TError errorCode, ErrorSeverity severity = ErrorSeverity.Undefined, ErrorIcon icon = ErrorIcon.Undefined, string dialogTitle = null, string shortTitle = null, string description = null, string detail = null, Exception error = null, Action<ErrorData> report = null, string reportTitle = null, Action<ErrorData> ok = null, string okTitle = null, Action<ErrorData> retry = null, string retryTitle = null, string reportSubtitle = null, Action<ErrorData> cancel = null, string cancelTitle = null) where TError : struct
        {
            if (!typeof(TError).IsEnum)
                throw new InvalidOperationException(EX.TypeMustBeAnEnum);

            var data = new ErrorData(typeof(TError), errorCode as Enum, severity, icon, dialogTitle, shortTitle, description, detail, error, report, reportTitle, reportSubtitle,
                ok, okTitle, retry, retryTitle, cancel, cancelTitle);
            services.Error(DialogType.Modal, data);
        }
    }
}
