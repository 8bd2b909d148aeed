/*
 * Carries the inputs for one command execution: the data event, the command, its source object and
 * arguments. Prepare sets all four and Reset clears them, so one instance can be reused across
 * executions.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	public class CommandExecuteContext
	{
		// private data members
		private DataObject _source;
		private DataEvent _dataEvent;
		private Command _command;
		private object _arguments;

		// public access
		public DataEvent DataEvent
		{
			get { return _dataEvent; }
		}

		public Command Command
		{
			get { return _command; }
		}

		public DataObject Source
		{
			get { return _source; }
		}
		
		public object Arguments
		{
			get { return _arguments; }
		}

		public ViewHost ViewHost
		{
			get
			{
				// ViewHost is found only through a ViewElement source; any other source, or none,
				// gives null.
				var viewElement = this.Source as ViewElement;
				if ( viewElement != null )
				{
					return ViewHost.GetViewHost( viewElement );
				}
				return null;
			}
		}

		// methods
		public void Prepare( DataEvent dataEvent, Command command, DataObject source, object arguments )
		{
			_dataEvent = dataEvent;
			_command = command;
			_source = source;
			_arguments = arguments;
		}

		public void Reset( )
		{
			_dataEvent = null;
			_command = null;
			_source = null;
			_arguments = null;
		}
	}
}
