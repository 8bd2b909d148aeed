/*
 * Provides the binding surface for the tools panel: DevServices actions as commands, the log view
 * model, the thumbnail comparison settings, a memory figure and the XML console view model. Each
 * command getter builds a new DelegateCommand on every read. The comparison settings keep no state
 * of their own; they read and write DevServices and raise change notification only when the new
 * value differs.
 */
using System;
using Infragistics.Prototypes.Model.Views;
using System.Windows.Input;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using System.Windows.Controls;
using Infragistics.Prototypes.Documents;

namespace Infragistics.Prototypes.DevTools
{
	public class ToolsViewModel : ViewModelBase
	{
		#region Constructor

		public ToolsViewModel( DevServices services )
		{
			_services = services;
			Log = new LogViewModel();
			_xmlConsoleViewModel = new XmlConsoleViewModel(services);
		}

		#endregion // Constructor

		#region Private members

		private readonly DevServices _services;
		private readonly XmlConsoleViewModel _xmlConsoleViewModel;

		#endregion // Private members

		#region Bindings

		public Infragistics.Prototypes.Services.Licensing.ILicensingViewModel LicensingViewModel
		{
			get
			{
				return this._services.LicensingViewModel;
			}
		}

		public ICommand ClearResourcesCache
		{
			get
			{
				return new DelegateCommand( () => _services.ClearResourcesCache() );
			}
		}

		/// <summary>
		/// After the collection, TotalMemory is reported as changed so a bound display reads the
		/// new figure.
		/// </summary>
		public DelegateCommand CollectGarbage
		{
			get
			{
				return new DelegateCommand( () =>
				{
					_services.CollectGarbage();
					this.RaisePropertyChanged( "TotalMemory" );
				} );
			}
		}

		public DelegateCommand RedoStartup
		{
			get
			{
				return new DelegateCommand( () => _services.RedoStartup() );
			}
		}

		public ICommand InvalidateScreenParts
		{
			get
			{
				return new DelegateCommand( () => _services.InvalidateScreenParts() );
			}
		}

		public ICommand LogCounters
		{
			get
			{
				return new DelegateCommand( () => {
					var counters = Infragistics.Prototypes.Extensions.Profiling.GetCounters();
					// Logs all profiling counters as one Info entry: a leading line break, then
					// one counter per line as formatted by its ToString.
					_Log.Info( "\r\n" + string.Join<Infragistics.Prototypes.Extensions.Counter>( "\r\n", counters ) );
				} );
			}
		}

		public ICommand ClearCounters
		{
			get
			{
				return new DelegateCommand( () => Infragistics.Prototypes.Extensions.Profiling.Clear() );
			}
		}

		public LogViewModel Log
		{
			get;
			set;
		}

		public double TotalMemory
		{
			get
			{
				// Passing false returns the current estimate without forcing a collection.
				// Dividing by 1e6 gives decimal megabytes, so 52,428,800 bytes reads as 52.4288.
				return GC.GetTotalMemory( false ) / 1e6;
			}
		}

		public bool ShowHtmlThumbCompare
		{
			get
			{
				return _services.ShowHtmlThumbCompare;
			}
			set
			{
				// The comparison is made against the value held by DevServices, so an unchanged
				// assignment raises no notification.
				if ( _services.ShowHtmlThumbCompare != value )
				{
					_services.ShowHtmlThumbCompare = value;
					RaisePropertyChanged( "ShowHtmlThumbCompare" );
				}
			}
		}

		public double ThumbCompareOpacity
		{
			get
			{
				return _services.ThumbCompareOpacity;
			}
			set
			{
				if ( _services.ThumbCompareOpacity != value )
				{
					_services.ThumbCompareOpacity = value;
					RaisePropertyChanged( "ThumbCompareOpacity" );
				}
			}
		}

		public XmlConsoleViewModel XmlConsoleViewModel
		{
			get { return _xmlConsoleViewModel; }
		}

		#endregion // Bindings

		#region Private members

		/// <summary>
		/// Shared by all instances; LogCounters writes through it.
		/// </summary>
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ToolsViewModel));

		#endregion // Private members
	}
}
