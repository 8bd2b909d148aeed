/*
 * Sets up the application's lifetime events. On startup it shows MainPage as the root visual. When
 * no debugger is attached, it marks unhandled exceptions as handled and raises their text as a
 * JavaScript error in the hosting browser page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlightApplication1
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                e.Handled = true;
                // Queued through the dispatcher, so the browser call runs after this handler has
                // returned rather than inside the exception event.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and each CRLF becomes the two characters \n,
                // so the text can sit inside the double-quoted JavaScript string literal built
                // below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // Any failure here is swallowed, because the exception has already been marked
                // handled and there is nowhere further to report it.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
