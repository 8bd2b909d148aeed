/*
 * Startup sets the Russian culture and the client HTTP stack. Out of browser it checks for
 * updates; in a browser it sets the page title. It then points the registration, storage,
 * geocoder, router and optimizer request classes at URLs built by RegisterService, and sets up the
 * OSM tile provider for maps. A new root Grid gets a login, activation or registration view.
 * Before that view exists, the registrator's OnEnter delegate is set; it stores the login, API key
 * and client id and swaps the root's children for the desktop. Unhandled exceptions outside a
 * debugger are marked handled and rethrown into the hosting page as a script error.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CALTADEX.GUI;
using CALTADEX.Registrator;
using CALTADEX.Router;
using CALTADEX.Storage;
using CALTADEX.Geocoder;
using CALTADEX.Maps;
using System.Globalization;
using CALTADEX.Optimizer;

namespace Client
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

        private string RegisterService(string ServiceName)
        {
            string ИмяСервера = "localhost";
            string Порт = "4500";
            if (!string.IsNullOrEmpty(System.Windows.Application.Current.Host.Source.Host))
            {
                ИмяСервера = System.Windows.Application.Current.Host.Source.Host;
            }
            // A negative source port leaves the 4500 default in place.
            if (System.Windows.Application.Current.Host.Source.Port >= 0)
            {
                Порт = System.Windows.Application.Current.Host.Source.Port.ToString();
            }

            // The optimizer, storage and registration server is a setting: the "ServiceHost" init
            // parameter (host or host:port) of the hosting page, else the hosting page's host and port.
            string ServiceHost;
            if ((ServiceName == "optimizer" || ServiceName == "storage" || ServiceName == "reg") &&
                System.Windows.Application.Current.Host.InitParams.TryGetValue("ServiceHost", out ServiceHost))
            {
                // The first part of the value becomes the host. A value such as "h:9000" also sets
                // port 9000, while a bare "h" keeps the port found above.
                ИмяСервера = ServiceHost.Split(':')[0];
                if (ServiceHost.Contains(":")) Порт = ServiceHost.Split(':')[1];
            }

            // The router moves to port 4700 only when the resolved host is literally localhost. A
            // named server keeps its port.
            if (ServiceName == "router")
            {
                if (ИмяСервера == "localhost")
                {
                    Порт = "4700";
                }
            }
            string ИмяБазы = "dl";
            // Any source URI containing /test/ switches the base segment from dl to tsrv for every
            // service.
            if (System.Windows.Application.Current.Host.Source.ToString().Contains("/test/"))
            {
                ИмяБазы = "tsrv";
            }

            return "http://" + ИмяСервера + ":" + Порт + "/" + ИмяБазы + "/" + ServiceName;
        }

        /// <summary>
        /// Links the data-reference cache to the shared storage cache and gives each request class
        /// its default URL. Startup calls this after the registrator URL is set and before the maps
        /// are configured.
        /// </summary>
        private void InitStorage()
        {
            CALTADEX.Data.DataRef.DataObjectsCache = StorageCache.Current;

            // Настройка адресов сервисов
            StorageRequest.DefaultUrl = RegisterService("storage");
            GeocoderRequest.DefaultUrl = RegisterService("geocoder");
            RouterRequest.DefaultUrl = RegisterService("router");
            OptimizerRequest.DefaultUrl = RegisterService("optimizer");
        }

        private string GetDomainFromHost(string Host)
        {
            if (Host == "clone.example") return null;
            else if (Host == "203.0.113.20") return null;
            else if (Host == "203.0.113.10") return null;
            else
            {
                string[] Детали = Host.Split('.');
                if (Детали.Length < 3) return null;
                else if (Детали.Length == 3)
                {
                    if (Детали[0].ToLower() == "www") return null;
                    else return Детали[0].ToLower();
                }
                else
                {
                    if (Детали[0].ToLower() == "www") return Детали[1].ToLower();
                    else return Детали[0].ToLower();
                }
            }
        }
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            CALTADEX.GUI.LocalizationManager.ChangeCulture(new CultureInfo("ru-RU"));
            // Requests created after this line use the client HTTP stack instead of the browser
            // stack, so it must run before any service request.
            WebRequest.RegisterPrefix("http://", System.Net.Browser.WebRequestCreator.ClientHttp);
            #region autoupdate startchecking
            if (this.IsRunningOutOfBrowser)
            {
                Application.Current.MainWindow.WindowState = WindowState.Maximized;
                // The handler is attached before the asynchronous check starts, so the completion
                // cannot be missed.
                Application.Current.CheckAndDownloadUpdateCompleted += new CheckAndDownloadUpdateCompletedEventHandler(Current_CheckAndDownloadUpdateCompleted);
                Application.Current.CheckAndDownloadUpdateAsync();
            }
            else
            {
                HtmlDocument Document = HtmlPage.Document;
                Document.SetProperty("title", Localization.Localize("ApplicationTitle"));
            }
            #endregion

            // Tells the JSON serializer which assembly holds the data types it maps.
            CALTADEX.JSON.Serializer.SerializationAssembly = typeof(CALTADEX.JSON.TL_Data_AddressInfo).Assembly;
            CALTADEX.Registrator.RegistratorRequest.DefaultUrl = RegisterService("reg");
            // The delegate is set before any login view is created. When invoked, it records the
            // login in settings and the key and client id in the storage cache, then replaces the
            // root's contents with the desktop.
            CALTADEX.Registrator.RegistratorCache.Current.OnEnter = new Action<string, Guid, Guid>((Login, APIKey, ClientId) =>
            {
                CALTADEX.Storage.Settings.CurrentLogin = Login;
                StorageCache.Current.APIKey = APIKey;
                StorageCache.Current.ClientId = ClientId;
                (System.Windows.Application.Current.RootVisual as Panel).Children.Clear();
                (System.Windows.Application.Current.RootVisual as Panel).Children.Add(new CALTADEX.Client.MDIDesktop());
            });
            InitStorage();
            CALTADEX.Maps.MapControl.DefaultMapRenderingService = new CALTADEX.Maps.MapRenderingService();
            string TileUrl;
            // The optional TileUrl init parameter must be set before the provider is created and
            // initialized. The provider becomes the rendering service's source only after
            // initialization.
            if (this.Host.InitParams.TryGetValue("TileUrl", out TileUrl)) CALTADEX.Maps.OSMProvider.TileUrl = TileUrl;
            CALTADEX.Maps.OSMProvider WMP = new CALTADEX.Maps.OSMProvider();
            WMP.ИнициализироватьКарты();
            MapControl.DefaultMapRenderingService.Service = WMP;

            Grid ROOT = new Grid();
            // Each mouse move over the root stores its event args in MouseHelper.LastEventArgs, so
            // other code can read the latest pointer position.
            ROOT.MouseMove += (Sender, Args) => CALTADEX.GUI.MouseHelper.LastEventArgs = Args;
            this.RootVisual = ROOT;

            // Перехват кликов по кнопкам коллапсирования
            CALTADEX.GUI.Desktop.AttachAutoHidePopupsHandler();
            #region Логин в приложение

            // Out of browser, Login is the only view shown. In a browser, an "activate" query key
            // shows Activation, a query equal to "?registration" in any case shows Registration,
            // and anything else shows Login.
            if (System.Windows.Application.Current.IsRunningOutOfBrowser)
            {

                ROOT.Children.Add(new CALTADEX.Registrator.Login());
            }
            else
            {
                if (System.Windows.Browser.HtmlPage.Document.QueryString.ContainsKey("activate"))
                {
                    ROOT.Children.Add(new CALTADEX.Registrator.Activation());
                }
                else
                    if (System.Windows.Browser.HtmlPage.Document.DocumentUri.Query.ToLower() == "?registration")
                    {
                        ROOT.Children.Add(new CALTADEX.Registrator.Registration());
                    }
                    else
                    {
                        ROOT.Children.Add(new CALTADEX.Registrator.Login());
                    }
            }
            #endregion
        }

        void Current_CheckAndDownloadUpdateCompleted(object sender, CheckAndDownloadUpdateCompletedEventArgs e)
        {
            // An available update has already been downloaded, so the user is asked to restart and
            // the main window closes. A non-null error is shown afterwards in its own message.
            if (e.UpdateAvailable)
            {
                MessageBox.Show("Доступна обновленная версия, необходимо перезапустить приложение.");
                Application.Current.MainWindow.Close();
            }
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.ToString());
            }
        }

        private void Application_Exit(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// With a debugger attached, the exception is left unhandled so the debugger sees it.
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                e.Handled = true;
                // The report is queued on the dispatcher, so the DOM call runs after this handler
                // has returned.
                global::System.Windows.Deployment.Current.Dispatcher.BeginInvoke(delegate
                {
                    ReportErrorToDOM(e);
                });
            }
        }
        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Escapes backslashes, turns double quotes into single quotes and CRLF into \n, so
                // the text fits inside the double-quoted JavaScript string passed to Eval.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", "\\n");

                // Any failure in building or evaluating the script is swallowed, so reporting
                // cannot raise a second unhandled exception.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
