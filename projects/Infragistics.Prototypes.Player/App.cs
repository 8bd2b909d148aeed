using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Player
{
	public partial class App : Application
	{
		public App()
		{
			// As the Shell's App: the UX library's path gateway, which the project's files (File.Extension) go through.
			Infragistics.UX.Portable.Module.Configure();

			// Handlers are attached before InitializeComponent so startup and errors raised while
			// loading the XAML are still routed here.
			this.Startup += new StartupEventHandler( this.Application_Startup );
			this.Exit += new ExitEventHandler( this.Application_Exit );
			this.UnhandledException += new EventHandler<ApplicationUnhandledExceptionEventArgs>( this.Application_UnhandledException );

			this.InitializeComponent();
		}

			 #region Private Members 

		/// <summary>
		/// Embedded mode is on only when the "embedded" init parameter equals "True"; any other
		/// value, or no parameter, means standalone.
		/// </summary>
		private void Application_Startup( object sender, StartupEventArgs e )
		{

			//to identify the player started in embedded mode is required to verify if the e.initParams contains a parameter
			//with name embedded.
			bool isEmbedded = e.InitParams.ContainsKey( "embedded" ) && e.InitParams[ "embedded" ] == true.ToString();
			
			if( !isEmbedded )
			{
				 // The server root must be replaced before RegisterLogging, since the log writer
				 // URL is built from it; swapping the two would send logs to the wrong path.
				 Uri serverRoot = UriExtensions.ServerRoot;
				//initialize static config settings in the correct order
			
				var uriBuilder = new UriBuilder( serverRoot.Scheme, serverRoot.Host, serverRoot.Port, e.InitParams[ "root" ] );
				UriExtensions.ForceServerRoot( uriBuilder.Uri );
				RegisterLogging();

				// Standalone mode reads the "root" and "prototype" init parameters directly, so a
				// missing key throws here at startup.
				this.RootVisual = new MainPage( e.InitParams[ "prototype" ], false );
			}
			else
			{
				this.RootVisual = new MainPage( null, true );
			}
		}

		private static readonly ILog _Log = LogFactory.GetLogger( typeof( App ) );

		private void Application_Exit( object sender, EventArgs e )
		{

		}

		/// <summary>
		/// The error is always shown to the user; it is sent to the server log only when no
		/// debugger is attached.
		/// </summary>
		private void Application_UnhandledException( object sender, ApplicationUnhandledExceptionEventArgs e )
		{
			MessageBox.Show(e.ExceptionObject + "\nST:\n" +e.ExceptionObject.StackTrace  );
			if( !Debugger.IsAttached )
			{
				_Log.Error( e.ExceptionObject, "Player unhandled exception" );
				e.Handled = true;
			}
		}

		private void RegisterLogging()
		{
			HttpWriter httpWriter = new HttpWriter( UriExtensions.Combine( UriExtensions.ServerRoot, "logging.aspx" ) );
			// Everything from Debug upward is posted to "logging.aspx" under the server root in
			// force at the time of this call.
			LogFactory.DefaultConfiguration.Update( LogLevel.Debug, httpWriter );
		}

		#endregion
	}
}
