/*
 * Runs a shared prototype in the player page. The constructor builds a dependency factory,
 * registers the player module and takes the repository, project loader and download notifier from
 * it. A prototype is then read in one of two ways: by id from the share server, which may ask for
 * a password, or from an embedded application resource. Either stream goes through
 * ProcessDownloadedPrototype, which opens it with the loader, loads it detached into the
 * repository and hands the resulting page to the Preview. The preview opens only after the page's
 * Loaded event has fired, and _isLoaded and _openPending enforce that order. Download notifier
 * events drive the image-loading popup and its counter text.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Documents.Views.Runner;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Player.Popups;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Impl.Repository;
using Infragistics.Prototypes.Services.Share;
using Infragistics.UX.Logging;
using LoadResult = Infragistics.Prototypes.Services.LoadResult;
using Page = Infragistics.Prototypes.Model.Views.Page;

namespace Infragistics.Prototypes.Player
{
    public partial class MainPage
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof (MainPage));
        
        private const string EmbeddedPrototypeName = "project";

        /// <summary>
        /// Passed to SetEmbedRootPath for embedded projects. It matches the folder part of the
        /// resource path that OpenEmbeddedPrototype reads.
        /// </summary>
        private const string EmbeddedPrototypeFolder = "project";

        private readonly DependenciesFactory _factory;

        private readonly IRepositoryServices _repository;

        private readonly PlayerProjectLoader _loader;

        private readonly IShareRemoteClient _shareClient;

        /// <summary>
        /// Rooted at the server root. The ShareClient is built with it, and DownloadProject turns a
        /// prototype id into a share location through it.
        /// </summary>
        private readonly ShareServerConfig _shareServerConfig = new ShareServerConfig { ShareServerUrl = UriExtensions.ServerRoot };

        private readonly DownloadNotifier _notifier;

        /// <summary>
        /// Created collapsed in the constructor and made visible only when OpenPreview receives a
        /// page.
        /// </summary>
        private readonly Preview _preview;
        
        /// <summary>
        /// True until the user first submits a password. HandleError uses it to choose between
        /// asking for a password and reporting a wrong one.
        /// </summary>
        private bool _firstLoad;
        
        private string _prototypeId;
        
        /// <summary>
        /// Guards the show and hide storyboards so that each runs once per loading cycle, even if
        /// the notifier raises its events repeatedly.
        /// </summary>
        private bool _messageShown;
        
        /// <summary>
        /// Set once the page's Loaded event has fired. OpenPreview checks it before opening the
        /// preview.
        /// </summary>
        private bool _isLoaded;

        /// <summary>
        /// Set when a page became ready before Loaded fired. MainPageLoaded then opens the preview
        /// and clears the flag.
        /// </summary>
        private bool _openPending;

        /// <summary>
        /// Constructor
        /// </summary>
        public MainPage(string prototypeId, bool prototypeIsEmbedded = false)
        {
            InitializeComponent();

            // DI initialization

            _factory = new DependenciesFactory();

            // Must come before the Get calls below, because the factory can only resolve the
            // bindings that Module.Register adds.
            Module.RegisterModule(_factory);

            _repository = _factory.Get<IRepositoryServices>();

            _loader = _factory.Get<PlayerProjectLoader>();

            _notifier = _factory.Get<DownloadNotifier>();

            // The notifier is a singleton, so these handlers see the image downloads of whatever
            // the preview renders.
            _notifier.AllImagesLoaded += NotifierOnAllImagesLoaded;
            _notifier.ImageLoadingStarted += NotifierOnImageLoadingStarted;
            _notifier.ImageCountChanged += NotifierOnImageCountChanged;

            // creating preview

            _preview = new Preview();

            _preview.Visibility = Visibility.Collapsed;

            _preview.Restarted += PreviewOnRestarted;

            // loading prototype if not embedded

            Loaded += MainPageLoaded;

            // Only the share path creates _shareClient. The embedded path never downloads, so it
            // leaves the client null.
            if (!prototypeIsEmbedded)
            {
                _shareClient = new ShareClient(_shareServerConfig, null, null, null, null);

                // Marks the first request, so a refusal of it asks for a password instead of
                // reporting a wrong one.
                _firstLoad = true;

                // A null or empty id shows the not-found message without contacting the server.
                if (TryLoadId(prototypeId))
                {
                    DownloadProject(_prototypeId, null);

                    // The password panel's Run event retries the download with the entered
                    // password.
                    SecurePanel.Run += OpenSecure;
                }
                else
                {
                    HandleError(ShareServiceResult.NotFound);
                }
            }
            else
            {
                OpenEmbeddedPrototype();
            }
        }

        private void OpenEmbeddedPrototype()
        {
            // Reads the prototype stream from the application package. There is no share URI, so
            // null is passed on.
            var resource = Application.GetResourceStream(new Uri("project/project", UriKind.Relative));

            ProcessDownloadedPrototype(null, resource.Stream, true);
        }

        private void OpenSecure(object sender, EventArgs e)
        {
            // From now on a Forbidden result shows the panel's error instead of asking for a
            // password again.
            _firstLoad = false;

            DownloadProject(_prototypeId, SecurePanel.Password.Password);
        }

        private void DownloadProject(string prototypeId, string password)
        {
            // A null or empty password is sent as no password. The download completes off the UI
            // thread, so both paths are marshalled to the dispatcher before touching controls; a
            // refused request (401/403) asks for the password, anything else is a missing prototype.
            var location = _shareServerConfig.GetShare(prototypeId);
            _shareClient.GetResource(location, password).ContinueWith(t =>
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                    {
                        ProcessDownloadedPrototype(location.ToString(), t.Result);
                        return;
                    }

                    // Unwraps the aggregate exception to its base. If that is not a WebException
                    // with an HTTP response, status is null and the result counts as NotFound.
                    var status = ((t.Exception.GetBaseException() as System.Net.WebException)?.Response as System.Net.HttpWebResponse)?.StatusCode;
                    HandleError(status == System.Net.HttpStatusCode.Unauthorized || status == System.Net.HttpStatusCode.Forbidden
                        ? ShareServiceResult.Forbidden : ShareServiceResult.NotFound);
                }));
        }

        /// <summary>
        /// Any result other than Forbidden shows the not-found message. Forbidden asks for a
        /// password on the first load and shows a password error after that.
        /// </summary>
        private void HandleError(ShareServiceResult result)
        {
            if (result != ShareServiceResult.Forbidden)
            {
                ShowMessage(SR.PrototypeNotFound);

                return;
            }

            if (_firstLoad)
            {
                SecurePanel.AskForPassword();
            }
            else
            {
                SecurePanel.DisplayError();
            }
        }

        private void ShowMessage(string message)
        {
            Error.Visibility = Visibility.Visible;

            Error.Message = message;
        }

        /// <summary>
        /// Does needed to load Prototype downloaded from simple http link or file system
        /// </summary>
        private void ProcessDownloadedPrototype(string prototypeShareUri, Stream project, bool isEmbedded = false)
        {
            // Hides the password panel as soon as a stream has arrived, whichever path delivered
            // it.
            SecurePanel.Visibility = Visibility.Collapsed;

            DocRef docRef;
            var projectModel = _loader.OpenProject(project, prototypeShareUri, out docRef);

            // The embedded flags are set on the model before the DocRef check and before the
            // repository load, so the loaded document can see them.
            if (isEmbedded)
            {
                PlayerProjectExtensions.SetIsEmbedded(projectModel, true);

                PlayerProjectExtensions.SetEmbedRootPath(projectModel, EmbeddedPrototypeFolder);
            }

            // A default DocRef means the loader could not open the stream, so nothing is loaded.
            if (docRef == default(DocRef))
            {
                ShowMessage(SR.CantLoadPrototype);

                return;
            }

            // The document is loaded detached. The failure path marshals its message to the
            // dispatcher, while the success path calls OpenPreview directly from the callback.
            _repository.Load(docRef, RepositoryOptions.Detached, result =>
            {
                if (!result.Succeeded)
                {
                    _Log.Error(result.Exception, "Can't load shared prototype. Result: {0}", result);

                    Deployment.Current.Dispatcher.BeginInvoke(() => ShowMessage(SR.CantLoadPrototype));
                }
                else
                {
                    OpenPreview(result.Data.DataObject as Page);
                }
            });
        }

        private void MainPageLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes itself, so this setup runs only on the first Loaded.
            Loaded -= MainPageLoaded;

            _isLoaded = true;

            // Covers the case where the prototype finished loading before the page did.
            if (_openPending)
            {
                _preview.OpenPreview();

                _openPending = false;
            }
        }

        /// <summary>
        /// Opens prototype preview
        /// </summary>
        /// <param name="page">Initial page</param>
        private void OpenPreview(Page page)
        {
            _preview.Visibility = Visibility.Visible;

            // Starts at the page's default scene and uses the WPF-style data renderer. Errors go
            // through a PlayerErrorHandler that shows player popups, and the current user's
            // profile is passed in.
            _preview.Initialize(page, page.DefaultScene.Id, _factory.Get<IDataRenderServices>().GetDataRenderer(RenderStyle.Wpf), _repository, new PlayerErrorHandler(_factory.Get<INotificationServices>()), _factory.Get<IEnvironmentServices>().UserRoot.Profile);

            // Opening before Loaded is deferred to MainPageLoaded through _openPending.
            if (_isLoaded)
            {
                _preview.OpenPreview();
            }
            else
            {
                _openPending = true;
            }
        }

        /// <summary>
        /// Stores the prototype id
        /// </summary>
        /// <param name="prototype">Prototype id</param>
        /// <returns>True if id was found</returns>
        private bool TryLoadId(string prototype)
        {
            _prototypeId = prototype;

            // Only the emptiness of the id is checked here. Whether the prototype exists is
            // learned from the download.
            return !string.IsNullOrEmpty(_prototypeId);
        }

        /// <summary>
        /// Shows loading message
        /// </summary>
        private void NotifierOnImageLoadingStarted(object sender, EventArgs eventArgs)
        {
            if (_messageShown)
            {
                return;
            }

            ImageMessagePopup.IsOpen = true;

            // Marks the message as shown, then stops any running hide animation before starting
            // the show animation.
            _messageShown = true;

            ((Storyboard)Resources["HideLoading"]).Stop(this);

            ((Storyboard)Resources["ShowLoading"]).Begin(this, true);
        }

        /// <summary>
        /// Hides loading message
        /// </summary>
        private void NotifierOnAllImagesLoaded(object sender, EventArgs eventArgs)
        {
            if (!_messageShown)
            {
                return;
            }

            // Clears the flag so the next loading start shows the popup again, then swaps the show
            // animation for the hide animation.
            _messageShown = false;

            ((Storyboard)Resources["ShowLoading"]).Stop(this);

            ((Storyboard)Resources["HideLoading"]).Begin(this, true);
        }

        private void NotifierOnImageCountChanged(object sender, EventArgs eventArgs)
        {
            // Closing and then reopening means the popup is open after every count change,
            // whatever its state was before.
            ImageMessagePopup.IsOpen = false;

            ImageMessagePopup.IsOpen = true;

            // This is the number of the image now loading. For example, with 10 total and 4
            // pending it is 10 - 4 + 1 = 7. With 0 pending it would be 11, which the check below
            // clamps to 10.
            var current = _notifier.TotalImageCount - _notifier.PendingImageCount + 1;

            if (current > _notifier.TotalImageCount)
            {
                current = _notifier.TotalImageCount;
            }

            ImageLoadingText.Text = SR.PreviewImageLoading(current, _notifier.TotalImageCount);
        }

        private void PreviewOnRestarted(object sender, EventArgs eventArgs)
        {
            // A restarted preview loads its images again, so the notifier's counts start over.
            _notifier.Restart();
        }
    }
}
