/*
 * Event data carrying an arbitrary object as the data context, set once at construction and
 * read-only afterwards.
 */
using System;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{ 
	public class StateSelectedEventArgs : EventArgs
	{
		private readonly object _dataContext;
		/// <summary>
		/// Null is accepted and stored unchecked.
		/// </summary>
		public StateSelectedEventArgs(object dataContext) 
		{ 
			_dataContext = dataContext;
		}
		public object DataContext { get { return _dataContext; } }
	}
}
