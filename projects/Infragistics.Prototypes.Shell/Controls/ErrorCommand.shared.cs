/*
 * Runs one error-dialog button: it closes the dialog if a close action was given, calls the
 * tracking delegate, and then runs the error action with the error data.
 */
using System;
using System.Windows.Input;
using Infragistics.Prototypes.Services.Errors;

namespace Infragistics.Prototypes.Shell.Controls
{
	internal class ErrorCommand : ICommand
	{
		public ErrorCommand(Action close, ErrorAction action, ErrorData errorData, Action trackAction)
		{
			_close = close;
			_action = action;
			_errorData = errorData;
			_trackAction = trackAction;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			if (_close != null)
			{
				_close();
			}
			// The tracking delegate is called without a null check, so each caller passes a
			// delegate, even an empty one.
			_trackAction();
			_action.Action(_errorData);
		}

		/// <summary>
		/// The accessors discard every handler because CanExecute is fixed at true and never needs
		/// to be re-queried.
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add { }
			remove { }
		}

		private readonly ErrorAction _action;
		private readonly Action _close;
		private readonly ErrorData _errorData;
		private readonly Action _trackAction;
	}
}
