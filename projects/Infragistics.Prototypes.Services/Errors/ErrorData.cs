using System;
using System.Globalization;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services.Errors
{
	public class ErrorData
	{
		/// <summary>The severity and icon an error gets when none is given.</summary>
		public const ErrorSeverity DefaultSeverity = ErrorSeverity.Undefined;
		public const ErrorIcon DefaultErrorIcon = ErrorIcon.Undefined;

		public ErrorData()
		{
			
		}

		/// <summary>
		/// errorType must be an enum type. A button is created only if its action or its title is
		/// given.
		/// </summary>
		public ErrorData(
            Type errorType, 
            Enum code, 
            ErrorSeverity severity = ErrorSeverity.Undefined,
            ErrorIcon icon = ErrorIcon.Undefined,
            string dialogTitle = null,
            string shortTitle = null,
            string description = null,
			string detail = null, 
			Exception error = null,
			Action<ErrorData> report = null, 
			string reportTitle = null, 
			string reportSubtitle = null,
			Action<ErrorData> ok=null,
			string okTitle=null,
			Action<ErrorData> retry = null, 
            string retryTitle = null,
            Action<ErrorData> cancel = null,
            string cancelTitle = null, 
            Action close = null)
		{
			DataContract.Requires(errorType.IsEnum, "errorType.IsEnum");

			this.ErrorType = errorType;
			this.Code = code;
			this.Icon = icon;
		    this.Severity = severity;
			this.DialogTitle = dialogTitle;
            this.ShortTitle = shortTitle;
			this.Description = description;
			this.Detail = detail;
			this.Exception = error;
			// Each instance gets a new unique Tag.
			this.Tag = Guid.NewGuid().ToString();
			this.Close = close;
			this.Report = report != null || !string.IsNullOrEmpty(reportTitle) ? new ErrorAction { Title = reportTitle, Subtitle = reportSubtitle, Action = report} : null;
			this.Ok = ok != null || !string.IsNullOrEmpty(okTitle) ? new ErrorAction { Title = okTitle, Action = ok }: null;
			this.Cancel = cancel != null || !string.IsNullOrEmpty(cancelTitle) ? new ErrorAction { Title = cancelTitle, Action = cancel } :null;
			this.Retry = retry != null || !string.IsNullOrEmpty(retryTitle) ? new ErrorAction { Title = retryTitle, Action = retry } :null;
		}

		/// <summary>
		/// app specific error type
		/// </summary>
		public Type ErrorType
		{
            get;
            set;
		}

		/// <summary>
		/// app specific error code/id
		/// </summary>
		public Enum Code
		{
            get;
            set;
		}

		/// <summary>
		/// Description that will be displayed under the error
		/// </summary>
		public string Description
		{
            get;
            set;
		}

		public string Tag
		{
            get;
            set;
		}

		/// <summary>
		/// Extra details that we might want to show on demand 
		/// </summary>
		public string Detail
		{
            get;
            set;
		}

		/// <summary>
		/// Dialog title
		/// </summary>
		public string DialogTitle
		{
            get;
            set;
		}

		/// <summary>
		/// Exception if any
		/// </summary>
		public Exception Exception
		{
            get;
            set;
		}

		/// <summary>
		/// Icon that will be used in the dialog
		/// </summary>
		public ErrorIcon Icon
		{
            get;
            set;
		}

		/// <summary>
		/// Action to be taken when the dialog is closed
		/// </summary>
		public Action Close
		{
            get;
            set;
		}

		/// <summary>
		/// Button that will send a report(email)
		/// </summary>
		public ErrorAction Report
		{
            get;
            set;
		}

		/// <summary>
		/// Button that will ok the error
		/// </summary>
		public ErrorAction Ok
		{
            get;
            set;
		}

		/// <summary>
		/// Button that will cancel the error
		/// </summary>
		public ErrorAction Cancel
		{
            get;
            set;
		}

		/// <summary>
		/// Button that will let you retry
		/// </summary>
		public ErrorAction Retry
		{
            get;
            set;
		}

		/// <summary>
		/// Buttons for customized actions
		/// </summary>
		public ErrorAction[] Other
		{
            get;
            set;
		}

        /// <summary>
        /// The severity of the error
        /// </summary>
	    public ErrorSeverity Severity
	    {
            get;
            set;
	    }

        /// <summary>
        /// Short title of the error
        /// </summary>
        public string ShortTitle
	    {
            get;
            set;
	    }

        /// <summary>
        /// Merges the error, with the provided error, putting emphasize on the provided error(if there is such).
        /// </summary>
        /// <param name="data"></param>
	    /// <returns></returns>
		public ErrorData Merge(ErrorData data)
		{
			// Values from the argument win, but Tag and Close are always taken from the argument,
			// even when they are null.
			var result = new ErrorData();

			if (data != null)
			{
                // Code follows the argument only if the argument has an ErrorType. ErrorType
                // itself is taken from the argument when it is set, otherwise from this error.
                result.Code = data.ErrorType != null ? data.Code : this.Code;
                result.ErrorType = data.ErrorType ?? this.ErrorType;
                result.Icon = data.Icon != ErrorIcon.Undefined ? data.Icon : this.Icon;
			    result.Severity = data.Severity != ErrorSeverity.Undefined ? data.Severity : this.Severity;
			    result.DialogTitle = data.DialogTitle ?? this.DialogTitle;
                result.ShortTitle = data.ShortTitle ?? this.ShortTitle;
				result.Description = data.Description ?? this.Description;
				result.Detail = data.Detail ?? this.Detail;
				// Buttons present on both sides are merged field by field through
				// ErrorAction.Merge.
				result.Report = this.Report != null ?  this.Report.Merge(data.Report): data.Report;
				result.Ok = this.Ok != null ? this.Ok.Merge(data.Ok) : data.Ok;
				result.Cancel = this.Cancel != null ? this.Cancel.Merge(data.Cancel) : data.Cancel;
				result.Retry = this.Retry != null ? this.Retry.Merge(data.Retry) : data.Retry;
				result.Other = data.Other ?? this.Other;
				result.Exception = data.Exception ?? this.Exception;
				result.Tag = data.Tag;
				result.Close = data.Close;
			}
			else
			{
				// A null argument merges with an empty ErrorData, which clears Tag and Close in
				// the result.
				return this.Merge(result);
			}
			return result;
		}
		
		
		///<summary>
		///Returns the details for call
		///</summary>
		///<returns></returns>
		public override string ToString()
		{
			string exceptions = string.Empty;
			var exception = this.Exception;
			while (exception != null)
			{
				exceptions += Environment.NewLine
				              + exception.Message
				              + Environment.NewLine
				              + exception.StackTrace
				              + Environment.NewLine;
				exception = exception.InnerException;
			}
			return string.Format(CultureInfo.InvariantCulture, "[Exception]" + Environment.NewLine + " {0}", exceptions);
		}
	}
}
