/*
 * Holds two printing events and a printer settings value. Each event's add and remove accessors
 * update its backing delegate field with a lock-free compare-and-swap loop, so concurrent
 * subscribers do not overwrite each other's changes.
 */
using System.Drawing.Printing;
using System.Threading;

namespace System.Drawing.Printing
{
	/// <summary>
	/// This class is never instanced inside the product but required for a silverlight only interface.
	///</summary>
	internal class PrintDocument
	{
		#region QueryPageSettings

		/// <summary>
		/// Backing multicast delegate for QueryPageSettings. It is null while no handler is
		/// attached, and the accessors below only ever replace it as a whole.
		/// </summary>
		private QueryPageSettingsEventHandler _queryPageSettingsEventHandler;

		/// <summary>
		/// QueryPageSettings event.
		///</summary>
		public event QueryPageSettingsEventHandler QueryPageSettings
		{
			add
			{
				QueryPageSettingsEventHandler handler = this._queryPageSettingsEventHandler;
				QueryPageSettingsEventHandler prev;
				do
				{
					prev = handler;
					// Delegate.Combine builds a new delegate instead of changing prev; when prev
					// is null the result is just value.
					QueryPageSettingsEventHandler next = (QueryPageSettingsEventHandler)System.Delegate.Combine(prev, value);
					// CompareExchange stores next only if the field still holds prev, and it
					// returns what the field held. If another thread swapped the field in between,
					// handler differs from prev and the loop retries with that newer value.
					handler = Interlocked.CompareExchange<QueryPageSettingsEventHandler>(ref this._queryPageSettingsEventHandler, next, prev);
				} while (handler != prev);
			}
			remove
			{
				QueryPageSettingsEventHandler handler = this._queryPageSettingsEventHandler;
				QueryPageSettingsEventHandler prev;
				do
				{
					prev = handler;
					// Delegate.Remove drops the last matching invocation. If value is not attached
					// the result equals prev, and removing the only handler leaves null.
					QueryPageSettingsEventHandler next = (QueryPageSettingsEventHandler)System.Delegate.Remove(prev, value);
					handler = Interlocked.CompareExchange<QueryPageSettingsEventHandler>(ref this._queryPageSettingsEventHandler, next, prev);
				} while (handler != prev);
			}
		} 

		#endregion // QueryPageSettings

		#region PrintPage

		private PrintPageEventHandler _printPageEventHandler;

		/// <summary>
		/// PrintPage event.
		///</summary>
		public event PrintPageEventHandler PrintPage
		{
			add
			{
				PrintPageEventHandler handler = this._printPageEventHandler;
				PrintPageEventHandler prev;
				do
				{
					prev = handler;
					PrintPageEventHandler next = (PrintPageEventHandler)System.Delegate.Combine(prev, value);
					// Same retry pattern as QueryPageSettings, applied to the PrintPage delegate
					// field.
					handler = Interlocked.CompareExchange<PrintPageEventHandler>(ref this._printPageEventHandler, next, prev);
				} while (handler != prev);
			}
			remove
			{
				PrintPageEventHandler handler = this._printPageEventHandler;
				PrintPageEventHandler prev;
				do
				{
					prev = handler;
					PrintPageEventHandler next = (PrintPageEventHandler)System.Delegate.Remove(prev, value);
					handler = Interlocked.CompareExchange<PrintPageEventHandler>(ref this._printPageEventHandler, next, prev);
				} while (handler != prev);
			}
		} 
		#endregion // PrintPage
		
		#region PrinterSettings

		private PrinterSettings _printerSettings;

		/// <summary>
		/// Gets and sets the PrinterSettings.
		///</summary>
		internal System.Drawing.Printing.PrinterSettings PrinterSettings { get { return this._printerSettings; } set { this._printerSettings = value; } } 

		#endregion // PrinterSettings
	}
}
