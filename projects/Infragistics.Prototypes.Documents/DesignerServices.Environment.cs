/*
 * Resolves the designer's application services from ContainerServices on demand and relays two
 * application-wide document events to handlers on this object. Most services are resolved on first
 * read and cached in a field; ErrorHandlerServices and ScreenpartLibraryServices are resolved
 * again on every read. ActiveDocumentChanged and DocumentClosed keep a single aggregator
 * subscription, made when the first local handler is added and dropped when the last one is
 * removed. Both event accessors go through EnvironmentServices, so the container must be able to
 * supply IEnvironmentServices before any handler is attached.
 */
using Infragistics.Prototypes.Documents.Services;
using System;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>The application services the designer reaches: environment, notifications, repository, clipboard, profile, errors, screenpart libraries and export.</summary>
    public abstract partial class DesignerServices
    {
        /// <summary>
        /// Cache fields for the properties below; null means not yet resolved, and a null result
        /// from the container is asked for again on the next read.
        /// </summary>
        private IEnvironmentServices _environmentServices;
        private INotificationServices _notificationServices;
        private IRepositoryServices _repositoryServices;
        private IClipboardServices _clipboardServices;
        private IThumbnailServices _thumbnailServices;
        private IDocumentTypeServices _documentTypeServices;

        /// <summary>
        /// The ?? with assignment asks the container only while the field is null, so every later
        /// read returns the same stored instance.
        /// </summary>
        public IEnvironmentServices EnvironmentServices { get { return _environmentServices ?? (_environmentServices = ContainerServices.GetExportedValue<IEnvironmentServices>()); } }
        public INotificationServices NotificationServices { get { return _notificationServices ?? (_notificationServices = ContainerServices.GetExportedValue<INotificationServices>()); } }
        public IRepositoryServices RepositoryServices { get { return _repositoryServices ?? (_repositoryServices = ContainerServices.GetExportedValue<IRepositoryServices>()); } }
        public IClipboardServices ClipboardServices { get { return _clipboardServices ?? (_clipboardServices = ContainerServices.GetExportedValue<IClipboardServices>()); } }
        public IThumbnailServices ThumbnailServices { get { return _thumbnailServices ?? (_thumbnailServices = ContainerServices.GetExportedValue<IThumbnailServices>()); } }
        public IDocumentTypeServices DocumentTypeServices { get { return _documentTypeServices ?? (_documentTypeServices = ContainerServices.GetExportedValue<IDocumentTypeServices>()); } }
        /// <summary>
        /// Not cached: each read goes to the container again, so two reads may return different
        /// instances if the container hands out new ones.
        /// </summary>
        public Infragistics.Prototypes.Services.Errors.IErrorHandlerServices ErrorHandlerServices { get { return ContainerServices.GetExportedValue<Infragistics.Prototypes.Services.Errors.IErrorHandlerServices>(); } }
        public Infragistics.Prototypes.Services.ScreenpartLibraries.IScreenpartLibraryServices ScreenpartLibraryServices { get { return ContainerServices.GetExportedValue<Infragistics.Prototypes.Services.ScreenpartLibraries.IScreenpartLibraryServices>(); } }
        private IProfileServices _profileServices;
        public IProfileServices ProfileServices { get { return _profileServices ?? (_profileServices = ContainerServices.GetExportedValue<IProfileServices>()); } }
        private Infragistics.Prototypes.Services.Impl.ExportServices _exportServices;
        /// <summary>The export of documents as images and PDF (the designers' snapshots).</summary>
        public Infragistics.Prototypes.Services.Impl.ExportServices ExportServices { get { return _exportServices ?? (_exportServices = ContainerServices.GetExportedValue<Infragistics.Prototypes.Services.Impl.ExportServices>()); } }

        /// <summary>
        /// Local handler chains; null means no handlers and, through the accessors below, no
        /// subscription on the event aggregator.
        /// </summary>
        private EventHandler<ActiveDocumentChangedEventArgs> _activeDocumentChanged;
        private EventHandler<DocumentClosedEventArgs> _documentClosed;

        /// <summary>The application's ActiveDocumentChangedEvent, relayed while the designer has handlers.</summary>
        public event EventHandler<ActiveDocumentChangedEventArgs> ActiveDocumentChanged
        {
            add
            {
                // Subscribes only when the chain is empty, so ten added handlers still give one
                // aggregator subscription; that one call then fans out to every handler.
                if (_activeDocumentChanged == null) EnvironmentServices.EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Subscribe(OnActiveDocumentChanged, true);
                _activeDocumentChanged += value;
            }
            remove
            {
                _activeDocumentChanged -= value;
                // Unsubscribes once the last handler is gone, so the aggregator stops calling
                // OnActiveDocumentChanged until a new handler is added.
                if (_activeDocumentChanged == null) EnvironmentServices.EventAggregator.GetEvent<ActiveDocumentChangedEvent>().Unsubscribe(OnActiveDocumentChanged);
            }
        }

        /// <summary>The application's DocumentClosedEvent, relayed while the designer has handlers.</summary>
        public event EventHandler<DocumentClosedEventArgs> DocumentClosed
        {
            add
            {
                // Same pattern as ActiveDocumentChanged: one aggregator subscription however many
                // handlers are attached.
                if (_documentClosed == null) EnvironmentServices.EventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosed, true);
                _documentClosed += value;
            }
            remove
            {
                _documentClosed -= value;
                if (_documentClosed == null) EnvironmentServices.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(OnDocumentClosed);
            }
        }

        private void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs e)
        {
            // Copies the chain to a local before the null check, so a handler removed between the
            // check and the call cannot leave a null delegate to invoke; the sender becomes this
            // object rather than the aggregator.
            var handler = _activeDocumentChanged;
            if (handler != null) handler(this, e);
        }

        private void OnDocumentClosed(DocumentClosedEventArgs e)
        {
            var handler = _documentClosed;
            if (handler != null) handler(this, e);
        }
    }
}
