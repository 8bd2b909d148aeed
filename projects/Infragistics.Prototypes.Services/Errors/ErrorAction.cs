using System;
using Infragistics.Prototypes.Services.Errors;

namespace Infragistics.Prototypes.Services.Errors
{
	///<summary>
	/// defines an action to be associated with a given error e.g. report, retry 
	///</summary>
	public class ErrorAction
	{
		/// <summary>
		/// A shared no-op delegate. HasAction is false for None as well as for null.
		/// </summary>
		public static readonly Action<ErrorData> None = delegate { };

		public bool HasAction
		{
			get { return Action != None && Action != null; }
		}

		/// <summary>
		/// action to be invoked when user clicks on the button
		/// </summary>
		public Action<ErrorData> Action { get; set; }

		/// <summary>
		/// indicates whether ErrorDialog should be closed after invoking the action
		/// false by default
		/// </summary>
		public bool Close { get; set; }

		/// <summary>
		/// title of the button that will trigger the action
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// subtitle of the button that will trigger the action
		/// </summary>
		public string Subtitle { get; set; }

        /// <summary>
        /// tooltip of the button that will trigger the action
        /// </summary>
        public string Tooltip { get; set; }

        /// <summary>
        /// Merges the action, with the provided action, putting emphasize on the provided action(if there is such).
        /// </summary>
        ///<param name="action"></param>
		/// <returns></returns>
		public ErrorAction Merge(ErrorAction action)
		{
			var result = new ErrorAction();
			if (action != null)
			{
				result.Action = action.Action ?? this.Action;
                result.Tooltip = action.Tooltip ?? this.Tooltip;
				result.Title = action.Title ?? this.Title;
				result.Subtitle = action.Subtitle ?? this.Subtitle;
				result.Close = action.Close || this.Close;
			}
			else
			{
				// A null argument is replaced by an empty action, so the result is a
				// field-by-field copy of this one.
				result = Merge(result);
			}
			return result;
		}
	}
}
